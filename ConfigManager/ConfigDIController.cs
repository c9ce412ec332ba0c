/*
 * Wraps one shared Ninject kernel built from ConfigModule, so callers get the plugin configuration
 * through Get<T>.
 */
using Ninject;
using NinjectKernel;
namespace ConfigManager
{
  public static class ConfigDIController
  {
    /// <summary>
    /// This is a static readonly field, so every caller in the process shares this one controller,
    /// its kernel and its singleton bindings.
    /// </summary>
    private static readonly DIController<Modules.ConfigModule> DIController = new DIController<Modules.ConfigModule>();

    public static Ninject.IKernel Kernel => DIController.Kernel;

    public static T Get< T >()
    {
      return Kernel.Get< T >();
    }

    public static void Reset()
    {
      DIController.ResetNinjectModule();
    }
  }
}
