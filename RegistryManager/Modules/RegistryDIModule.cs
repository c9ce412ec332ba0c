/*
 * Maps IRegistry to the Registry implementation for Ninject.
 */
using Ninject.Modules;

namespace RegistryManager.Modules
{
    internal class RegistryDIModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IRegistry>().To<Registry>();
        }
    }
}
