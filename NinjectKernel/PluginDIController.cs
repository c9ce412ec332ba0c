using Ninject;
using NinjectKernel.Modules;

namespace NinjectKernel
{
    /// <summary>
    /// The kernel of host services (with their out-of-host fallbacks) and wrappers.
    /// </summary>
    public static class PluginDIController
    {
        private static readonly DIController<PluginDIModule> DIController = new DIController<PluginDIModule>();

        public static IKernel Kernel => DIController.Kernel;

        public static T Get<T>() => Kernel.Get<T>();
    }
}
