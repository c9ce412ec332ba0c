/*
 * Gives static access to a Ninject kernel built from ProcessorsDIModule through a DIController
 * wrapper, and Reset delegates to that wrapper's ResetNinjectModule.
 */
using Ninject;
using NinjectKernel;
using Processors.Modules;

namespace Processors
{
    public static class ProcessorsDIController
    {
        public static IKernel Kernel => DIController.Kernel;
        public static void Reset() => DIController.ResetNinjectModule();
        private static readonly DIController<ProcessorsDIModule> DIController = new DIController<ProcessorsDIModule>();
    }
}
