/*
 * Holds one static Ninject container built from CacheDIModule; Get<T> resolves services from it
 * and Reset rebuilds its bindings.
 */
using CacheManager.DIModules;
using Ninject;
using NinjectKernel;

namespace CacheManager
{
    public static class CacheDIController
    {
        private static readonly DIController<CacheDIModule> DIController = new DIController<CacheDIModule>();

        public static Ninject.IKernel Kernel => DIController.Kernel;

        public static T Get<T>() => Kernel.Get<T>();

        public static void Reset()
        {
            DIController.ResetNinjectModule();
        }
    }
}
