using System;
using System.Reactive.Disposables;
using Clients.PelnoLorClients.Workers;
using ConfigManager;
using ConfigManager.Models;
using Handlers.Events.Order;
using NinjectKernel;
using PelnoLorPlugin;
using PelnoLorPlugin.Handlers.IikoNotifications;
using PelnoLorPlugin.Processors;
using Processors.PelnoLor;
using Resto.Front.Api;

namespace Workers
{
    /// <summary>
    /// Starts the plug-in's parts in order and releases them on Dispose: order events, partner
    /// deliveries, the partner config button, the payment and cheque processors (a registration the
    /// host refuses is skipped), the failed-request worker and the order screen's button.
    /// </summary>
    public sealed class WorkerInitializer : IWorkerInitializer, IDisposable
    {
        private const string OrderEditScreenButtonCaption = "PelnoLor";

        private readonly CompositeDisposable disposables = new CompositeDisposable();

        public WorkerInitializer()
        {
            disposables.Add(new OrderEventsHandler());
            disposables.Add(new NewDeliveryHandler());
            disposables.Add(new NorvimexConfigEditProcessor());
            AddRegistration(PelnoLorPaymentProcessor.Register());
            if (ConfigDIController.Get<IPelnoLorConfig>().EnabledChequeProcessor)
            {
                AddRegistration(PelnoLorChequeTaskProcessor.Register());
            }

            disposables.Add(new RequestsSaviorWorker());
            disposables.Add(PluginDIController.Get<IOperationService>().AddButtonToOrderEditScreen(
                OrderEditScreenButtonCaption,
                args => WindowDIController.ShowActionSelectorView(args.order.Id, args.viewManager, args.acquiredOperationService)));
        }

        private void AddRegistration(IDisposable registration)
        {
            if (registration != null)
            {
                disposables.Add(registration);
            }
        }

        public void Dispose()
        {
            disposables.Dispose();
        }
    }
}
