// Stand-in for the POS host's SDK (Resto.Front.Api): the entry points and services the plug-in
// calls, written from the plug-in's call sites. The host program sets the services.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices.ChequeTaskProcessor;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// The host's services. Each getter throws InvalidOperationException until a host has set it,
    /// as outside the host.
    /// </summary>
    public static class PluginContext
    {
        private static IOperationService operations;
        private static INotificationService notifications;
        private static ILog log;
        private static IIntegrationService integration;

        public static IOperationService Operations => operations ?? throw NotInHost();
        public static INotificationService Notifications => notifications ?? throw NotInHost();
        public static ILog Log => log ?? throw NotInHost();
        public static IIntegrationService Integration => integration ?? throw NotInHost();

        /// <summary>Called by the host before it creates the plug-ins; nulls leave it outside.</summary>
        public static void Initialize(IOperationService operationService, INotificationService notificationService,
            ILog hostLog, IIntegrationService integrationService)
        {
            operations = operationService;
            notifications = notificationService;
            log = hostLog;
            integration = integrationService;
        }

        private static InvalidOperationException NotInHost() =>
            new InvalidOperationException("The plug-in is not running inside the host.");
    }

    public interface ILog
    {
    }

    public interface IFrontPlugin : IDisposable
    {
    }

    public interface IIntegrationService
    {
        string GetDataStorageDirectoryPath();
        string GetConfigsDirectoryPath();
        IDisposable AddButton(Button button);
    }

    /// <summary>A button the host shows in its plug-in menu; the action runs when it is pressed.</summary>
    public class Button
    {
        public Button(string caption, Action<IViewManager, IReceiptPrinter> action)
        {
            Caption = caption;
            Action = action;
        }

        public string Caption { get; }
        public Action<IViewManager, IReceiptPrinter> Action { get; }
    }

    public interface IReceiptPrinter
    {
    }

    public interface IPaymentDataContext
    {
        string GetCustomData();
    }

    public interface IExternalPaymentProcessor
    {
        void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer,
            IViewManager viewManager, IPaymentDataContext context);
    }

    public interface ISubmittedEntities
    {
    }

    public interface IOperationService
    {
        IOrder GetOrderById(Guid id);
        IReadOnlyList<IOrder> GetOrders(bool includeDeleted = false, bool excludeDeliveryOrders = false);
        IReadOnlyList<IPaymentType> GetPaymentTypes();
        IReadOnlyList<IDiscountType> GetDiscountTypes();
        IProduct GetProductById(Guid id);
        IReadOnlyList<IProduct> GetAllProducts();
        ICredentials AuthenticateByPin(string pin);
        IEditSession CreateEditSession();
        ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession);
        void AddErrorMessage(string message, string sender, TimeSpan? timeout);
        void AddNotificationMessage(string message, string sender, TimeSpan? timeout);
        ITerminal GetHostTerminal();
        ITerminal GetLastChangedOrderTerminal(IOrder order);
        ITerminalsGroup GetHostTerminalsGroup();
        IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor);
        IDisposable RegisterPaymentSystem(IExternalPaymentProcessor paymentProcessor, bool canProcessPaymentReturnWithoutOrder = false);
        IDisposable AddButtonToOrderEditScreen(string caption,
            Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> callback,
            string iconGeometry = null);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }
        /// <summary>The callback gets each order the host storns (returns after closing).</summary>
        IDisposable SubscribeOnOrderStorning(Action<IOrder> onStorning);
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        string ShowKeyboard(string caption, string initialText, bool isMultiline, int maxLength, bool capitalize, bool isPassword);
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }

    public class LicenseRestrictionException : Exception
    {
        public LicenseRestrictionException(string message) : base(message) { }
    }

    public class PaymentActionFailedException : Exception
    {
        public PaymentActionFailedException(string message) : base(message) { }
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message) : base(message) { }
    }
}

namespace Resto.Front.Api.Extensions
{
    /// <summary>How a returned item was removed; its comment is the reason.</summary>
    public interface IDeletionMethod
    {
        string Comment { get; }
    }
}
