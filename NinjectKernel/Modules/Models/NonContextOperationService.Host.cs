/*
 * This is the out-of-host half of the operation service, for members that need real host data or
 * registration with the host. Every member here throws NotImplementedException. Callers running
 * outside the host must either not reach these members or catch the exception.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Devices.ChequeTaskProcessor;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace NinjectKernel.Modules.Models
{
    /// <summary>
    /// The IOperationService members the plug-in calls that need the host: outside it they throw.
    /// </summary>
    public partial class NonContextOperationService
    {
        /// <summary>
        /// The order guest info screen's Pay command calls this, so outside the host that command
        /// fails here and lands in its catch.
        /// </summary>
        public IEditSession CreateEditSession() => throw new NotImplementedException();

        /// <summary>
        /// Product lookups by id in the gift and recommendation code catch this exception and fall
        /// back.
        /// </summary>
        public IProduct GetProductById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProduct> GetAllProducts() => throw new NotImplementedException();

        public ITerminal GetHostTerminal() => throw new NotImplementedException();

        public ITerminal GetLastChangedOrderTerminal(IOrder order) => throw new NotImplementedException();

        public ITerminalsGroup GetHostTerminalsGroup() => throw new NotImplementedException();

        public IReadOnlyList<IOrder> GetOrders(bool includeDeleted = false, bool excludeDeliveryOrders = false) => throw new NotImplementedException();

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor) => throw new NotImplementedException();

        public IDisposable RegisterPaymentSystem(IExternalPaymentProcessor paymentProcessor, bool canProcessPaymentReturnWithoutOrder = false) => throw new NotImplementedException();

        public IDisposable AddButtonToOrderEditScreen(string caption, Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> callback, string iconGeometry = null) => throw new NotImplementedException();
    }
}
