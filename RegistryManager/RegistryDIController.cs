using NinjectKernel;
using Ninject;
using RegistryManager.Modules;

namespace RegistryManager
{
    /// <summary>
    /// Holds one DIController for RegistryDIModule per application domain. Kernel and Reset both
    /// act on that shared instance, so a Reset affects every later caller of Kernel.
    /// </summary>
    public static class RegistryDIController
    {
        private static readonly DIController<RegistryDIModule> DIController = new DIController<RegistryDIModule>();

        public static IKernel Kernel { get { return DIController.Kernel; } }

        public static void Reset()
        {
            DIController.ResetNinjectModule();
        }
    }
}
