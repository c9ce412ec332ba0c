// Stand-in for the POS host: keeps the menu, payment types, users, orders and deliveries in
// memory, applies the plug-in's edit sessions, raises the notifications the plug-in subscribes to
// and prints the messages it shows. Its licence check refuses every processor registration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Text;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices.ChequeTaskProcessor;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace FrontHost
{
    public class Host : IOperationService, INotificationService, IIntegrationService, ILog
    {
        public const string PluginUserPin = "PLUGIN_USER_PIN";

        private readonly Subject<EntityChangedEventArgs<IOrder>> orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();
        private readonly Subject<EntityChangedEventArgs<IDeliveryOrder>> deliveryOrderChanged = new Subject<EntityChangedEventArgs<IDeliveryOrder>>();
        private readonly List<Action<IOrder>> storningHandlers = new List<Action<IOrder>>();
        private readonly string workingDirectory;

        public Host(string workingDirectory)
        {
            this.workingDirectory = workingDirectory;
            PaymentTypes = new List<PaymentType>
            {
                new PaymentType { Name = "Наличные", Kind = PaymentTypeKind.Cash },
                new PaymentType { Name = "PelnoLor", Kind = PaymentTypeKind.External },
                new PaymentType { Name = "PelnoLorDiscount", Kind = PaymentTypeKind.External }
            };
            Users = new List<User>
            {
                new User { Name = "Кассир", Pin = "1111" },
                new User { Name = "PelnoLor", Pin = PluginUserPin }
            };
        }

        public Terminal Terminal { get; } = new Terminal();
        public Terminal TerminalsGroup { get; } = new Terminal();
        public List<Product> Products { get; } = new List<Product>();
        public List<PaymentType> PaymentTypes { get; }
        public List<User> Users { get; }
        public List<Order> Orders { get; } = new List<Order>();
        public List<Button> Buttons { get; } = new List<Button>();
        public List<(string Caption, Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> Callback)> OrderEditScreenButtons { get; } =
            new List<(string, Action<(IOrder, IOperationService, IViewManager)>)>();
        public List<string> Messages { get; } = new List<string>();
        public int Subscriptions => storningHandlers.Count + (orderChanged.HasObservers ? 1 : 0) + (deliveryOrderChanged.HasObservers ? 1 : 0);

        /// <summary>Makes this host the plug-ins' PluginContext.</summary>
        public Host Start()
        {
            PluginContext.Initialize(this, this, this, this);
            return this;
        }

        // ---- what a person does at the POS (the script's commands) ----

        /// <summary>A menu product; its id follows from its name, so runs repeat.</summary>
        public Product AddProduct(string name, decimal price)
        {
            var product = new Product { Id = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name))), Name = name, Price = price };
            Products.RemoveAll(p => p.Id == product.Id);
            Products.Add(product);
            return product;
        }

        public Order OpenOrder(int number, params (string Product, decimal Amount)[] items)
        {
            var order = new Order { Number = number, Cashier = Users[0], Waiter = Users[0], LastChangedTerminal = Terminal };
            AddItems(order, items);
            Orders.Add(order);
            Raise(order, EntityEventType.Created);
            return order;
        }

        public Order Add(int number, params (string Product, decimal Amount)[] items)
        {
            var order = Find(number);
            AddItems(order, items);
            Raise(order, EntityEventType.Updated);
            if (order is DeliveryOrder delivery)
            {
                Guard(() => deliveryOrderChanged.OnNext(new EntityChangedEventArgs<IDeliveryOrder>(delivery, EntityEventType.Updated)));
            }

            return order;
        }

        /// <summary>Pays the rest in cash and closes the order.</summary>
        public Order Close(int number)
        {
            var order = Find(number);
            var rest = order.Sum - order.PaymentList.Sum(p => p.Sum);
            if (rest > 0)
            {
                order.PaymentList.Add(new PaymentItem { Type = PaymentTypes[0], Sum = rest });
            }

            order.Status = OrderStatus.Closed;
            order.CloseTime = DateTime.Now;
            // Only OrderChanged is raised, even when the order is a delivery. Add, by contrast,
            // also raises DeliveryOrderChanged for a delivery.
            Raise(order, EntityEventType.Updated);
            return order;
        }

        /// <summary>Returns a closed order: the plug-in hears of it, then the storno receipt is closed.</summary>
        public Order Storn(int number)
        {
            var order = Find(number);
            foreach (var handler in storningHandlers.ToList())
            {
                Guard(() => handler(order));
            }

            var receipt = new Order
            {
                Number = Orders.Max(o => o.Number) + 1,
                Cashier = order.Cashier,
                Waiter = order.Waiter,
                LastChangedTerminal = Terminal,
                Status = OrderStatus.Closed,
                CloseTime = DateTime.Now
            };
            receipt.ItemList.AddRange(order.ItemList.Select(i => new OrderItem { Id = i.Id, Product = i.Product, Amount = i.Amount, Price = i.Price, Deleted = i.Deleted }));
            Orders.Add(receipt);
            Raise(receipt, EntityEventType.Updated);
            return receipt;
        }

        public DeliveryOrder BringDelivery(int number, Guid deliveryId, string origin, string phone, params (string Product, decimal Amount)[] items)
        {
            var delivery = new DeliveryOrder
            {
                Number = number,
                DeliveryId = deliveryId,
                OriginName = origin,
                Cashier = Users[0],
                LastChangedTerminal = Terminal,
                OrderType = new OrderType { OrderServiceType = OrderServiceTypes.DeliveryByCourier },
                Client = new Client { Phones = phone == null ? new List<IPhone>() : new List<IPhone> { new Phone { Value = phone, IsMain = true } } }
            };
            AddItems(delivery, items);
            Orders.Add(delivery);
            Raise(delivery, EntityEventType.Created);
            Guard(() => deliveryOrderChanged.OnNext(new EntityChangedEventArgs<IDeliveryOrder>(delivery, EntityEventType.Created)));
            return delivery;
        }

        public Order Find(int number) =>
            Orders.LastOrDefault(o => o.Number == number) ?? throw new EntityNotFoundException($"Заказ {number} не найден");

        private void AddItems(Order order, IEnumerable<(string Product, decimal Amount)> items)
        {
            foreach (var (name, amount) in items)
            {
                var product = Products.FirstOrDefault(p => p.Name == name) ?? throw new EntityNotFoundException($"Продукт {name} не найден");
                order.ItemList.Add(new OrderItem { Product = product, Amount = amount, Price = product.Price });
            }
        }

        private void Raise(Order order, EntityEventType eventType) =>
            Guard(() => orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, eventType)));

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine($"[host] a plug-in handler failed: {e.Message}");
            }
        }

        // ---- IOperationService ----

        public IOrder GetOrderById(Guid id) => Orders.FirstOrDefault(o => o.Id == id) ?? throw new EntityNotFoundException($"Заказ {id} не найден");

        /// <summary>
        /// includeDeleted is ignored and every order is returned. The SDK leaves deleted orders out
        /// unless that flag is true.
        /// </summary>
        public IReadOnlyList<IOrder> GetOrders(bool includeDeleted = false, bool excludeDeliveryOrders = false) =>
            Orders.Where(o => !excludeDeliveryOrders || !(o is IDeliveryOrder)).ToList();

        public IReadOnlyList<IPaymentType> GetPaymentTypes() => PaymentTypes;

        /// <summary>
        /// This always returns an empty list. The SDK returns the discount types set up for the
        /// restaurant.
        /// </summary>
        public IReadOnlyList<IDiscountType> GetDiscountTypes() => new List<IDiscountType>();

        public IProduct GetProductById(Guid id) => Products.FirstOrDefault(p => p.Id == id) ?? throw new EntityNotFoundException($"Продукт {id} не найден");

        public IReadOnlyList<IProduct> GetAllProducts() => Products;

        public ICredentials AuthenticateByPin(string pin) =>
            Users.FirstOrDefault(u => u.Pin == pin) ?? throw new AuthenticationException("Неверный PIN");

        public IEditSession CreateEditSession() => new EditSession();

        /// <summary>
        /// Any User passes the check, with no per-operation rights. The queued changes run one by
        /// one in the order they were added, and each touched order then gets one Updated event on
        /// OrderChanged only, even when it is a delivery.
        /// </summary>
        public ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            if (!(credentials is User))
            {
                throw new AuthenticationException("Нет прав на изменение заказа");
            }

            var session = (EditSession)editSession;
            session.Changes.ForEach(change => change());
            foreach (var order in session.Orders)
            {
                Raise(order, EntityEventType.Updated);
            }

            // This returns null, where the SDK gives back the entities the submit created or
            // changed.
            return null;
        }

        /// <summary>
        /// The timeout is ignored. The message is printed and kept in Messages rather than shown on
        /// the POS screen for that time.
        /// </summary>
        public void AddErrorMessage(string message, string sender, TimeSpan? timeout) => Show("ERROR", message, sender);

        public void AddNotificationMessage(string message, string sender, TimeSpan? timeout) => Show("INFO", message, sender);

        private void Show(string level, string message, string sender)
        {
            Messages.Add(message);
            Console.WriteLine($"[host] {level} from {sender}: {message}");
        }

        public ITerminal GetHostTerminal() => Terminal;

        public ITerminal GetLastChangedOrderTerminal(IOrder order) => ((Order)order).LastChangedTerminal;

        public ITerminalsGroup GetHostTerminalsGroup() => TerminalsGroup;

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor) =>
            throw new LicenseRestrictionException("The licence does not allow cheque task processors.");

        /// <summary>
        /// Payment systems are refused in the same way, so canProcessPaymentReturnWithoutOrder has
        /// no effect here. The real host returns a handle that unregisters the payment system when
        /// it is disposed.
        /// </summary>
        public IDisposable RegisterPaymentSystem(IExternalPaymentProcessor paymentProcessor, bool canProcessPaymentReturnWithoutOrder = false) =>
            throw new LicenseRestrictionException("The licence does not allow payment systems.");

        /// <summary>
        /// iconGeometry is ignored and nothing is drawn. The caption and callback are only listed
        /// in OrderEditScreenButtons, and the callback runs only if a caller invokes it from there.
        /// </summary>
        public IDisposable AddButtonToOrderEditScreen(string caption,
            Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> callback, string iconGeometry = null)
        {
            var button = (caption, callback);
            OrderEditScreenButtons.Add(button);
            Console.WriteLine($"[host] order screen button added: {caption}");
            return Disposable.Create(() => OrderEditScreenButtons.Remove(button));
        }

        // ---- INotificationService ----

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => orderChanged;

        public IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged => deliveryOrderChanged;

        public IDisposable SubscribeOnOrderStorning(Action<IOrder> onStorning)
        {
            storningHandlers.Add(onStorning);
            return Disposable.Create(() => storningHandlers.Remove(onStorning));
        }

        // ---- IIntegrationService ----

        public string GetDataStorageDirectoryPath() => Directory.CreateDirectory(Path.Combine(workingDirectory, "Data")).FullName;

        public string GetConfigsDirectoryPath() => Directory.CreateDirectory(Path.Combine(workingDirectory, "Configs")).FullName;

        public IDisposable AddButton(Button button)
        {
            Buttons.Add(button);
            Console.WriteLine($"[host] plug-in button added: {button.Caption}");
            return Disposable.Create(() => Buttons.Remove(button));
        }
    }
}
