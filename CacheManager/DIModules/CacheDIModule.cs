/*
 * Makes Ninject supply a Cache whenever ICache is requested.
 */
using Ninject.Modules;

namespace CacheManager.DIModules
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class CacheDIModule : NinjectModule
    {
        public override void Load()
        {
            Bind<ICache>().To<Cache>();
        }
    }
}
