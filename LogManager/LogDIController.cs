/*
 * Hands out named loggers: each GetLogger call resolves ILogger from a kernel built on LogDIModule
 * and passes the name in as a constructor argument.
 */
using LogManager.DIModules;
using Ninject;
using Ninject.Parameters;
using NinjectKernel;

namespace LogManager
{
    public static class LogDIController
    {
        private static readonly DIController<LogDIModule> DIController = new DIController<LogDIModule>();

        public static ILogger GetLogger(string name) =>
            DIController.Kernel.Get<ILogger>(new ConstructorArgument(nameof(name), name));
    }
}
