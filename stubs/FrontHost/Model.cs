// Stand-in for the POS host (its data): products, payment types, users, orders and deliveries
// with their items and payments, and the edit sessions the plug-in submits.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;

namespace FrontHost
{
    public class Product : IProduct
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public class PaymentType : IPaymentType
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public PaymentTypeKind Kind { get; set; }
    }

    public class PaymentItem : IPaymentItem
    {
        public IPaymentType Type { get; set; }
        public decimal Sum { get; set; }
        public string CustomData { get; set; }
    }

    public class User : IUser, ICredentials
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string Pin { get; set; }
    }

    public class Terminal : ITerminal, ITerminalsGroup
    {
        public Guid Id { get; set; } = Guid.NewGuid();
    }

    public class Guest : IOrderGuestItem
    {
        public string Name { get; set; } = "Гость 1";
    }

    public class OrderType : IOrderType
    {
        public OrderServiceTypes OrderServiceType { get; set; }
    }

    public class OrderItem : IOrderProductItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool Deleted { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal ResultSum => Amount * Price;
        public IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; } = new List<IOrderModifierItem>();
    }

    public class Order : IOrder
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public string OriginName { get; set; }
        public DateTime OpenTime { get; set; } = DateTime.Now;
        public DateTime? CloseTime { get; set; }
        public IUser Cashier { get; set; }
        public IUser Waiter { get; set; }
        public IOrderType OrderType { get; set; } = new OrderType();
        public List<OrderItem> ItemList { get; } = new List<OrderItem>();
        public List<PaymentItem> PaymentList { get; } = new List<PaymentItem>();
        public IReadOnlyList<IOrderRootItem> Items => ItemList;
        public IReadOnlyList<IPaymentItem> Payments => PaymentList;
        /// <summary>
        /// Every order has exactly one guest here, and nothing in this host adds another.
        /// </summary>
        public IReadOnlyList<IOrderGuestItem> Guests { get; } = new List<IOrderGuestItem> { new Guest() };
        public ITerminal LastChangedTerminal { get; set; }
        public decimal Sum => ItemList.Where(i => !i.Deleted).Sum(i => i.ResultSum);
    }

    public class Phone : IPhone
    {
        public string Value { get; set; }
        public bool IsMain { get; set; }
    }

    public class Client : IClient
    {
        public IReadOnlyList<IPhone> Phones { get; set; }
    }

    public class DeliveryOrder : Order, IDeliveryOrder
    {
        public Guid DeliveryId { get; set; }
        public IClient Client { get; set; }
    }

    public class PaymentDataContext : IPaymentDataContext
    {
        public string CustomData { get; set; }
        public string GetCustomData() => CustomData;
    }

    public class NewItemStub : INewOrderProductItemStub
    {
        public Guid Id { get; set; }
    }

    /// <summary>Changes collected by the plug-in; the host applies them all on submit.</summary>
    public class EditSession : IEditSession
    {
        public List<Action> Changes { get; } = new List<Action>();
        public HashSet<Order> Orders { get; } = new HashSet<Order>();

        /// <summary>
        /// guest, productSize and course are ignored. The item lands in the order's flat ItemList
        /// when the session is submitted, priced at the given price or else the product's own,
        /// whereas the SDK places it on the given guest with that size and course.
        /// </summary>
        public INewOrderProductItemStub AddOrderProductItem(Guid id, decimal amount, IProduct product, IOrder order,
            IOrderGuestItem guest, IProductSize productSize, OrderItemCourse course, decimal? price)
        {
            var target = Change(order);
            Changes.Add(() => target.ItemList.Add(new OrderItem { Id = id, Product = product, Amount = amount, Price = price ?? ((product as Product)?.Price ?? 0) }));
            return new NewItemStub { Id = id };
        }

        public INewOrderProductItemStub AddOrderProductItem(decimal amount, IProduct product, IOrder order,
            IOrderGuestItem guest, IProductSize productSize, OrderItemCourse course, decimal? price) =>
            AddOrderProductItem(Guid.NewGuid(), amount, product, order, guest, productSize, course, price);

        /// <summary>
        /// isProcessed is ignored, so a payment added as already processed is stored the same as
        /// any other.
        /// </summary>
        public void AddExternalPaymentItem(decimal sum, bool isProcessed, ExternalPaymentItemAdditionalData additionalData,
            IPaymentType paymentType, IOrder order)
        {
            var target = Change(order);
            var type = paymentType ?? throw new ArgumentNullException(nameof(paymentType));
            Changes.Add(() => target.PaymentList.Add(new PaymentItem { Type = type, Sum = sum, CustomData = additionalData?.CustomData }));
        }

        public void DeleteOrderItem(IOrder order, IOrderRootItem item)
        {
            var target = Change(order);
            Changes.Add(() => target.ItemList.First(i => i.Id == item.Id).Deleted = true);
        }

        public void DeleteExternalPaymentItem(IPaymentItem paymentItem, IOrder order)
        {
            var target = Change(order);
            Changes.Add(() => target.PaymentList.Remove((PaymentItem)paymentItem));
        }

        private Order Change(IOrder order)
        {
            var target = (Order)order;
            Orders.Add(target);
            return target;
        }
    }
}
