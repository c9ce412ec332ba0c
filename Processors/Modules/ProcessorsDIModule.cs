/*
 * Ninject module that, when loaded, binds the front-end cheque task processor and external payment
 * processor interfaces to the PelnoLor implementations.
 */
using Ninject.Modules;
using Resto.Front.Api;
using Resto.Front.Api.Devices.ChequeTaskProcessor;

namespace Processors.Modules
{
    internal class ProcessorsDIModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IChequeTaskProcessor>().To<PelnoLor.PelnoLorChequeTaskProcessor>();
            Bind<IExternalPaymentProcessor>().To<PelnoLor.PelnoLorPaymentProcessor>();
        }
    }
}
