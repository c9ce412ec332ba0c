#region Using Directives


using Ninject.Modules;

#endregion

namespace CacheManager.Modules
{
    class CacheDIModule : NinjectModule
    {
        #region NinjectModule members

        /// <summary>
        /// Ninject calls this when the module is loaded into a kernel.
        /// </summary>
        public override void Load()
        {
            // Every ICache request to that kernel gets one shared Cache instance.
            Bind<ICache>().To<Cache>().InSingletonScope();
        }

        #endregion
    }
}
