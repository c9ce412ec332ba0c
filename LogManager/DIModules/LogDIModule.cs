/*
 * Ninject module that resolves ILogger to Logger.
 */
using Ninject.Modules;

namespace LogManager.DIModules
{
    internal class LogDIModule : NinjectModule
    {
        public override void Load()
        {
            // Unscoped, so each resolution creates a new Logger.
            Bind<ILogger>().To<Logger>();
        }
    }
}
