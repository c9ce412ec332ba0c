/*
 * Exposes the Ninject kernel that a static DIController builds from ClientsDIModule, and lets
 * callers reset that module.
 */
using Clients.Modules;
using Ninject;
using NinjectKernel;

namespace Clients
{
    public static class ClientsDIController
    {
        public static IKernel Kernel => DIController.Kernel;

        public static void Reset()
        {
            DIController.ResetNinjectModule();
        }

        private static readonly DIController<ClientsDIModule> DIController =
            new DIController<ClientsDIModule>();
    }
}
