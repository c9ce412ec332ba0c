using Ninject;
using Ninject.Modules;

namespace NinjectKernel
{
    /// <summary>
    /// Owns one Ninject kernel built from a single module; ResetNinjectModule builds a fresh kernel,
    /// so singletons of the old one are not seen afterwards.
    /// </summary>
    public class DIController<TModule> where TModule : INinjectModule, new()
    {
        public IKernel Kernel { get; private set; }

        public DIController()
        {
            ResetNinjectModule();
        }

        public void ResetNinjectModule()
        {
            Kernel = new StandardKernel(new TModule());
        }
    }
}
