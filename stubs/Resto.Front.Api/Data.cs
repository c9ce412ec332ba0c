// Stand-in for the POS host's SDK (Resto.Front.Api): the order, payment, product and device data
// the plug-in reads, written from the plug-in's call sites.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.Data.Common
{
    public enum EntityEventType
    {
        Created,
        Updated
    }

    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(T entity, EntityEventType eventType)
        {
            Entity = entity;
            EventType = eventType;
        }

        public T Entity { get; }
        public EntityEventType EventType { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    /// <summary>
    /// Only New and Closed exist here. The SDK's OrderStatus also has the bill-printed and deleted
    /// states, which no order in this host can reach.
    /// </summary>
    public enum OrderStatus
    {
        New,
        Closed
    }

    public enum OrderItemCourse
    {
        Main,
        First
    }

    public enum OrderServiceTypes
    {
        Common,
        DeliveryByCourier,
        DeliveryByClient
    }

    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }

    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
        OrderStatus Status { get; }
        string OriginName { get; }
        DateTime OpenTime { get; }
        DateTime? CloseTime { get; }
        IUser Cashier { get; }
        IUser Waiter { get; }
        IOrderType OrderType { get; }
        IReadOnlyList<IOrderRootItem> Items { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
        IReadOnlyList<IOrderGuestItem> Guests { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        Guid DeliveryId { get; }
        IClient Client { get; }
    }

    public interface IOrderGuestItem
    {
    }

    public interface IOrderRootItem
    {
        Guid Id { get; }
        bool Deleted { get; }
    }

    public interface IOrderModifierItem
    {
        Guid Id { get; }
        IProduct Product { get; }
        decimal Amount { get; }
        decimal ResultSum { get; }
    }

    public interface IOrderProductItem : IOrderRootItem
    {
        IProduct Product { get; }
        decimal Amount { get; }
        decimal ResultSum { get; }
        IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IService
    {
        Guid Id { get; }
    }

    public interface IOrderServiceItem : IOrderRootItem
    {
        IService Service { get; }
        decimal ResultSum { get; }
    }

    public interface IOrderCompoundItemComponent
    {
        Guid Id { get; }
        IProduct Product { get; }
        decimal ResultSum { get; }
        IReadOnlyList<IOrderModifierItem> Modifiers { get; }
    }

    public interface IOrderCompoundItem : IOrderRootItem
    {
        decimal Amount { get; }
        IOrderCompoundItemComponent PrimaryComponent { get; }
        IOrderCompoundItemComponent SecondaryComponent { get; }
        IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }
    }

    public interface IDiscountType
    {
        string Name { get; }
    }

    public interface IDeliveryTerminalWorkload
    {
    }

    public interface IDeliveryCancelCause
    {
    }

    public interface IReserve
    {
    }

    public enum ReserveCancelReason
    {
        ClientNotAppeared
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public enum PaymentTypeKind
    {
        Cash,
        Card,
        External
    }

    public interface IPaymentType
    {
        Guid Id { get; }
        string Name { get; }
        PaymentTypeKind Kind { get; }
    }

    public interface IPaymentItem
    {
        IPaymentType Type { get; }
        decimal Sum { get; }
    }

    public interface IPaymentItemAdditionalData
    {
    }

    public interface IDonationType
    {
    }
}

namespace Resto.Front.Api.Data.Assortment
{
    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface IProductSize
    {
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminal
    {
        Guid Id { get; }
    }

    public interface ITerminalsGroup
    {
        Guid Id { get; }
    }

    public interface IPointOfSale
    {
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }

    public interface IUser
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IPhone
    {
        string Value { get; }
        bool IsMain { get; }
    }

    public interface IClient
    {
        IReadOnlyList<IPhone> Phones { get; }
    }
}

namespace Resto.Front.Api.Data.PreliminaryOrders
{
    public interface IPreliminaryOrder
    {
    }
}

namespace Resto.Front.Api.Data.DataTransferObjects
{
    public class PreliminaryOrderItemProduct
    {
    }
}

namespace Resto.Front.Api.Data.Device
{
    public interface ICashRegisterInfo
    {
        Guid Id { get; }
    }

    public class CashRegisterChequeExtensions
    {
    }
}

namespace Resto.Front.Api.Data.Device.Results
{
    public class PostResult
    {
    }

    /// <summary>Documents the host prints after the cheque.</summary>
    public class BeforeDoCheckActionResult
    {
        public List<Document> AfterCheque { get; set; }
    }
}

namespace Resto.Front.Api.Data.Device.Tasks
{
    public class ChequeTask
    {
        public Guid? OrderId { get; set; }
    }
}

namespace Resto.Front.Api.Data.Print
{
    public class Document
    {
        public XElement Markup { get; set; }
    }
}

namespace Resto.Front.Api.Devices.ChequeTaskProcessor
{
    public interface IChequeTaskProcessor
    {
        BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device,
            CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager);
    }
}

namespace Resto.Front.Api.Editors.Stubs
{
    public interface INewOrderProductItemStub
    {
        Guid Id { get; }
    }

    public class ExternalPaymentItemAdditionalData
    {
        public string CustomData { get; set; }
    }
}

namespace Resto.Front.Api.Editors
{
    using Resto.Front.Api.Editors.Stubs;

    /// <summary>Changes collected for one submit; the host applies them in SubmitChanges.</summary>
    public interface IEditSession
    {
        INewOrderProductItemStub AddOrderProductItem(Guid id, decimal amount, IProduct product, IOrder order,
            IOrderGuestItem guest, IProductSize productSize, OrderItemCourse course, decimal? price);
        INewOrderProductItemStub AddOrderProductItem(decimal amount, IProduct product, IOrder order,
            IOrderGuestItem guest, IProductSize productSize, OrderItemCourse course, decimal? price);
        void AddExternalPaymentItem(decimal sum, bool isProcessed, ExternalPaymentItemAdditionalData additionalData,
            IPaymentType paymentType, IOrder order);
        void DeleteOrderItem(IOrder order, IOrderRootItem item);
        void DeleteExternalPaymentItem(IPaymentItem paymentItem, IOrder order);
    }
}
