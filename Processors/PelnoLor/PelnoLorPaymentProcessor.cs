/*
 * Registers an external payment type, keyed "pelnolorpay", with the front end. Only CollectData
 * and OnPaymentAdded contain logic; the other operations have empty bodies or return constants.
 * Register builds an instance and passes it to the operation service, returning the handle or null
 * on failure.
 */
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using LogManager;
using NinjectKernel;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using System;

namespace Processors.PelnoLor
{
    public sealed class PelnoLorPaymentProcessor : MarshalByRefObject, IExternalPaymentProcessor
    {
        /// <summary>
        /// A null lease keeps this remoting object alive for as long as the front end references
        /// it.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// Key and display name under which the payment system is registered; they are exposed
        /// through the two properties below.
        /// </summary>
        private const string paymentSystemKey = "pelnolorpay";
        private const string paymentSystemName = "PelnoLor Pay";
        public string PaymentSystemKey => paymentSystemKey;
        public string PaymentSystemName => paymentSystemName;

        private readonly ILogger Logger;

        public PelnoLorPaymentProcessor()
        {
            Logger = LogDIController.GetLogger("PelnoLorChequeTaskProcessor");
        }

        public static IDisposable Register()
        {
            var logger = LogDIController.GetLogger("PelnoLorPaymentProcessor");

            IDisposable result = null;
            try
            {
                // The operation service is fetched through PluginDIController.Get rather than
                // through its Kernel property. Any exception, including a license restriction,
                // leaves the result null.
                result = PluginDIController.Get<IOperationService>().RegisterPaymentSystem(new PelnoLorPaymentProcessor(), false);
                logger.Info("PelnoLorPaymentProcessor was registered.");
            }
            catch (LicenseRestrictionException e)
            {
                logger.Error(e, "PelnoLorPaymentProcessor wasn't registered.");
            }
            catch (Exception e)
            {
                logger.Error(e, e.Message);
            }
            return result;
        }

        public void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            // A payment without custom data in its context is rejected. The message says this
            // payment type is not available for manual entry, which in effect blocks
            // cashier-entered payments of this type.
            if (string.IsNullOrWhiteSpace(context.GetCustomData()))
            {
                throw new PaymentActionFailedException("Тип оплаты не доступен для ручного ввода");
            }
        }
        public void OnPaymentAdded(Resto.Front.Api.Data.Orders.IOrder order, Resto.Front.Api.Data.Payments.IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            // The only check made when a payment is added; apart from it, the method does nothing.
            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

        }

        public bool OnPreliminaryPaymentEditing(Resto.Front.Api.Data.Orders.IOrder order, Resto.Front.Api.Data.Payments.IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            // Always declines preliminary payment editing.
            return false;
        }

        public void ReturnPaymentWithoutOrder(decimal sum, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager)
        {
        }

        public void Pay(decimal sum, Resto.Front.Api.Data.Orders.IOrder order, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }

        public void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }

        public void PaySilently(decimal sum, Guid orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context)
        {
        }

        public void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context)
        {
        }

        public void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }

        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context)
        {
            // Reports silent payment as possible for any sum and any order, including a null order
            // id.
            return true;
        }
    }
}
