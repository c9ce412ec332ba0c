#pragma warning disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Moq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Orders.Discounts;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.ProductStocks;
using Resto.Front.Api.Data.Taxes;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Search;
using Resto.Front.Api.Data.DataTransferObjects;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Cheques;
using Resto.Front.Api.Data.PreliminaryOrders;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;
using Faker.Extensions;
using Resto.Front.Api.Editors.Stubs;
using PeanutButter.RandomGenerators;

namespace NinjectKernel.DIModules.Models
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of callers and each call's result
    /// depends only on its arguments and on fresh random values.
    /// </summary>
    public class NonContextOperationService : IOperationService
    {
        #region Implemented members

        /// <summary>
        /// Registers nothing and returns no IDisposable. Any code that adds a button to this
        /// screen, or to the order-edit, payment, plugins-menu or products-return screens below,
        /// gets a NotImplementedException at the point of registration.
        /// </summary>
        public IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IViewManager viewManager, IOrder order, ICashRegisterInfo cashRegisterInfo)> callback, string iconGeometry = null) => throw new NotImplementedException();

        public IDisposable AddButtonToOrderEditScreen(string caption, Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> callback, string iconGeometry = null) => throw new NotImplementedException();

        public (Guid buttonId, IDisposable buttonRemover) AddButtonToPaymentScreen(
            string caption,
            bool isChecked,
            bool isEnabled,
            Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager, (Guid buttonId, string caption, bool isChecked, string iconGeometry))> callback,
            string iconGeometry = null) => throw new NotImplementedException();

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IReceiptPrinter receiptPrinter)> callback) => throw new NotImplementedException();

        public IDisposable AddButtonToProductsReturnScreen(string caption, Action<(IViewManager viewManager, Guid orderId, ICashRegisterInfo cashRegister)> callback)=> throw new NotImplementedException();

        /// <summary>
        /// Returns true for any credentials, order and client, including null ones, and never
        /// changes the order. Code that reads the order's clients afterwards sees no added client.
        /// </summary>
        public bool AddClientToOrder(
            ICredentials credentials,
            IOrder order,
            IClient client) => true;

        /// <summary>
        /// Adding a donation throws here. A test that reaches this call stops with
        /// NotImplementedException before any payment item exists.
        /// </summary>
        public IPaymentItem AddDonation(ICredentials credentials, IOrder order, IDonationType donationType, IPaymentType paymentType, IPaymentItemAdditionalData additionalData, bool isProcessed, decimal donationSum) => throw new NotImplementedException();

        /// <summary>
        /// Writes two lines to standard output, with the sender on an indented second line whose
        /// colon sits under the tag's closing bracket. For example, message "x" from sender "s"
        /// prints "[MESSAGE][ERROR] x" and then the sender line. Nothing is queued or shown in a
        /// UI, and the call returns as soon as the write completes.
        /// </summary>
        public void AddErrorMessage(string message, string sender) =>
            Console.WriteLine($"[MESSAGE][ERROR] {message}\n" +
                              $"         sender: {sender}");

        /// <summary>
        /// Adds a third line for the timeout, padded one space less than the sender line so that
        /// both colons line up. The timeout is only printed, never waited on. A null TimeSpan?
        /// interpolates as an empty string, so the line ends right after "timeout: ", while a value
        /// such as five seconds prints "00:00:05".
        /// </summary>
        public void AddErrorMessage(string message, string sender, TimeSpan? timeout) =>
            Console.WriteLine($"[MESSAGE][ERROR] {message}\n" +
                              $"         sender: {sender}\n"+
                             $"        timeout: {timeout}");

        public void AddIikoCardReferrerToOrder(IOrder order, Guid referrerId) => throw new NotImplementedException();

        /// <summary>
        /// Uses the same two-line layout as the error overload, tagged INFO. Its padding is one
        /// space shorter, because "[MESSAGE][INFO]" is one character shorter than the ERROR tag.
        /// </summary>
        public void AddNotificationMessage(string message, string sender) =>
            Console.WriteLine($"[MESSAGE][INFO] {message}\n" +
                              $"        sender: {sender}");

        /// <summary>
        /// Prints the message, sender and timeout as the ERROR variant does, with padding matched
        /// to the INFO tag. The timeout has no effect beyond being printed.
        /// </summary>
        public void AddNotificationMessage(string message, string sender, TimeSpan? timeout) =>
            Console.WriteLine($"[MESSAGE][INFO] {message}\n" +
                              $"        sender: {sender}\n" +
                             $"       timeout: {timeout}");

        /// <summary>
        /// Status bar text is not shown anywhere. The call throws instead of returning a disposable
        /// that would remove the text.
        /// </summary>
        public IDisposable AddStatusBarInfo(string text, bool isError = false, byte rank = 255, double widthRate = 1) => throw new NotImplementedException();

        /// <summary>
        /// Tagged WARN, which is the same length as INFO, so the sender line uses the same
        /// eight-space padding as the notification overload.
        /// </summary>
        public void AddWarningMessage(string message, string sender) =>
            Console.WriteLine($"[MESSAGE][WARN] {message}\n" +
                              $"        sender: {sender}");

        /// <summary>
        /// Prints three lines with colons aligned, like the other timeout overloads. A null timeout
        /// leaves the last line ending in "timeout: ".
        /// </summary>
        public void AddWarningMessage(string message, string sender, TimeSpan? timeout) =>
            Console.WriteLine($"[MESSAGE][WARN] {message}\n" +
                              $"        sender: {sender}\n" +
                             $"       timeout: {timeout}");

        /// <summary>
        /// Returns null for every PIN, so callers that test the result for null take their "not
        /// authenticated" branch. Callers that pass the result straight on send null credentials to
        /// the next call.
        /// </summary>
        public ICredentials AuthenticateByPin(string pin) => null;

        /// <summary>
        /// Returns null instead of bill text, whatever the order and tape width. Code that measures
        /// or prints the result must handle null.
        /// </summary>
        public string BillOrder(ICredentials credentials, IOrder order, int tapeWidth) => null;

        /// <summary>
        /// Returns null for the workload, so a caller that reads properties of the result without a
        /// null check throws NullReferenceException.
        /// </summary>
        public IDeliveryTerminalWorkload CalculateDeliveryTerminalWorkload() => null;

        /// <summary>
        /// Cross-plugin calls throw here, both this generic overload and the byte-array one below,
        /// so no external operation can be reached through this service.
        /// </summary>
        public TResponse CallExternalOperation<TRequest, TResponse>(int pluginModuleId, string serviceName, string operationName, TRequest request, ITerminal terminal = null, SerializationBinder binder = null, ISurrogateSelector surrogateSelector = null) => throw new NotImplementedException();

        public byte[] CallExternalOperation(int pluginModuleId, string serviceName, string operationName, byte[] request, ITerminal terminal = null)=> throw new NotImplementedException();

        /// <summary>
        /// Cancelling a bill, a delivery or a reserve throws, so these flows cannot be exercised
        /// against this class.
        /// </summary>
        public void CancelBill(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public void CancelNewDelivery(
            ICredentials credentials, 
            IDeliveryOrder delivery,
            IDeliveryCancelCause cancelCause,
            string cancelComment) => throw new NotImplementedException();

        public void CancelNewDeliveryAndHideItemsFromOlap(
            ICredentials credentials,
            IDeliveryOrder delivery,
            IDeliveryCancelCause cancelCause) => throw new NotImplementedException();

        public void CancelReserve(ICredentials credentials, IReserve reserve, ReserveCancelReason reason) => throw new NotImplementedException();

        public bool CanProductBePaidWithPaymentType(
            IProduct product,
            IPaymentType paymentType) => throw new NotImplementedException();

        public void ChangeDeliveryOpinion(
            Guid DeliveryId,
            string OpinionComment,
            IDictionary<Guid, int> Marks) => throw new NotImplementedException();

        public bool ChangeKitchenOrderItemsProcessingStatus(
            IKitchenOrder order,
            IReadOnlyList<IKitchenOrderCookingItem> cookingItems,
            IReadOnlyList<IKitchenOrderModifierItem> separateModifiers,
            KitchenOrderItemProcessingStatus newStatus) => throw new NotImplementedException();

        public void ChangePreliminaryOrder(
            IPreliminaryOrder order,
            string newNumber,
            string newOriginName,
            IReadOnlyList<PreliminaryOrderItemProduct> newProducts) => throw new NotImplementedException();

        /// <summary>
        /// Permission and editability checks throw rather than returning false. Code that branches
        /// on them stops at the check instead of taking either branch.
        /// </summary>
        public bool CheckCanEditOrder(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public bool CheckPermission(IUser user, string permissionCode, IRole role = null) => throw new NotImplementedException();

        public bool CheckPermissions(IUser user, string[] permissionCodes, PermissionsCheckMode checkMode,
                                     IRole role = null) => throw new NotImplementedException();

        public ProductsSellingRestrictions CheckProductsSellingRestrictions(ICredentials credentials, Dictionary<IProduct, decimal> productsAndAmount)=> throw new NotImplementedException();

        /// <summary>
        /// Cafe and personal session changes throw. Because no session can be opened, the session
        /// queries further down cannot be backed by any state either.
        /// </summary>
        public void CloseCafeSession(ICredentials credentials) => throw new NotImplementedException();

        public bool ClosePersonalSession(ICredentials credentials, IUser user = null) => throw new NotImplementedException();

        public IDiscountCard CreateDiscountCard(string cardNumber, string ownerName, IPriceCategory priceCategory, IDiscountType discountType) => throw new NotImplementedException();

        public IPreliminaryOrder CreatePreliminaryOrder(
            string number,
            string originName,
            IReadOnlyList<PreliminaryOrderItemProduct> products) => throw new NotImplementedException();

        public void DeleteDonation(ICredentials credentials, IOrder order, IPaymentItem paymentItem) => throw new NotImplementedException();

        public void DeleteOrder(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public void DeleteOrderAndHideItemsFromOlap(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public void DeletePreliminaryOrder(IPreliminaryOrder order) => throw new NotImplementedException();

        public void EnablePreliminaryOrdersScreen() => throw new NotImplementedException();

        /// <summary>
        /// Both ExecuteContinuousOperation overloads throw before running the delegate. Code that
        /// wraps its work in a continuous operation never runs that work.
        /// </summary>
        public T ExecuteContinuousOperation<T>(Func<IOperationService, T> continuousOperation) => throw new NotImplementedException();

        public void ExecuteContinuousOperation(Action<IOperationService> continuousOperation) => throw new NotImplementedException();

        public Document FormatDocumentOnPrintingDevice(Guid printingDeviceId, Document documentMarkup) => throw new NotImplementedException();

        public IReadOnlyList<IPaymentType> GetActivePaymentTypes(IPaymentProcessor processor) => throw new NotImplementedException();

        public IReadOnlyList<IProduct> GetActiveProducts() => throw new NotImplementedException();

        public IReadOnlyList<IRemovalType> GetActiveRemovalTypes() => throw new NotImplementedException();

        public IReadOnlyList<IStreet> GetActiveStreets() => throw new NotImplementedException();

        public IReadOnlyList<IAllergenGroup> GetAllergenGroupsByOrderRootItem(IOrderRootItem orderRootItem) => throw new NotImplementedException();

        public IReadOnlyList<IAllergenGroup> GetAllergenGroupsByProductIds(Guid[] productIds) => throw new NotImplementedException();

        /// <summary>
        /// Product and menu queries throw. The only product instances this class creates are the
        /// ones inside the generated order items, and each of them has only an Id.
        /// </summary>
        public IReadOnlyList<IProduct> GetAllProducts() => throw new NotImplementedException();

        public IReadOnlyList<IStreet> GetAllStreets() => throw new NotImplementedException();

        public IReadOnlyList<KitchenStatusInfo> GetAvailableKitchenStatuses(IRestaurantSection restaurantSection) => throw new NotImplementedException();

        public ICafeSession GetCafeSessionById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ICafeSession> GetCafeSessions() => throw new NotImplementedException();

        public ICashRegisterInfo GetCashRegisterInfoById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ICashRegisterInfo> GetCashRegisterInfos() => throw new NotImplementedException();

        public ChangedEntities<IDeliveryOrder> GetChangedDeliveryOrders(int revisionFrom) => throw new NotImplementedException();

        public ChangedEntities<IOrder> GetChangedOrders(int revisionFrom, bool excludeDeliveryOrders = false) => throw new NotImplementedException();

        public ChangedEntities<IReserve> GetChangedReserves(int revisionFrom) => throw new NotImplementedException();

        public IReadOnlyList<IProductGroup> GetChildGroupsByProductGroup(IProductGroup productGroup) => throw new NotImplementedException();

        public IReadOnlyList<IProduct> GetChildProductsByProductGroup(IProductGroup productGroup) => throw new NotImplementedException();

        public IReadOnlyList<ICity> GetCities() => throw new NotImplementedException();

        public ICity GetCityById(Guid id) => throw new NotImplementedException();

        public IClient GetClientById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> GetCommonGroupModifiers(ICompoundItemTemplate compoundItemTemplate, IPriceCategory priceCategory) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> GetCommonSimpleModifiers(ICompoundItemTemplate compoundItemTemplate, IPriceCategory priceCategory) => throw new NotImplementedException();

        public ICompoundItemTemplate GetCompoundItemTemplateById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ICompoundItemTemplate> GetCompoundItemTemplates() => throw new NotImplementedException();

        public IConception GetConceptionById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Asking for the current user throws, as do the user and role lookups below, so no
        /// identity is available even though AddClientToOrder and SubmitChanges accept credentials.
        /// </summary>
        public IUser GetCurrentUser() => throw new NotImplementedException();

        public IReadOnlyList<IOrderType> GetDeletedOrderTypes() => throw new NotImplementedException();

        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => throw new NotImplementedException();

        public IDeliveryOrder GetDeliveryOrderById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted = false) => throw new NotImplementedException();

        public IRestaurantSection GetDeliverySection() => throw new NotImplementedException();

        public IReadOnlyList<IProductSize> GetDisabledSizesByProduct(IProduct product) => throw new NotImplementedException();

        public IDiscountCard GetDiscountCardById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IDiscountCard> GetDiscountCards() => throw new NotImplementedException();

        public IDiscountType GetDiscountTypeById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Returns six discount types on every call: five with random names and one with a fixed
        /// name placed last. A new list is built each time, so two calls never return the same
        /// instances.
        /// </summary>
        public IReadOnlyList<IDiscountType> GetDiscountTypes()
        {
            // 5.Times runs the factory five times. Each DiscountType gets only a Name, taken from
            // PeanutButter's random city name generator, so two names in one list can repeat.
            var discountTypes = 5.Times(i =>  new DiscountType
                {
                    Name = RandomValueGen.GetRandomCityName()
                 
                }).ToList();
            // The fixed-name entry is appended after the random ones, so it is always at index 5,
            // which lets a test find one known name in an otherwise random list.
            discountTypes.Add(new DiscountType()
            {
                Name = "PelnoLor"

            });
            // A List<DiscountType> is returned through the covariant IReadOnlyList<IDiscountType>.
            // A caller that casts back to List can still add to or remove from this particular
            // list.
            return discountTypes;

        }

        public IReadOnlyList<IDonationType> GetDonationTypesCompatibleWith(IOrder order) => throw new NotImplementedException();

        public IReadOnlyList<(int pluginModuleId, string serviceName, string operationName)> GetExternalOperations() => throw new NotImplementedException();

        public IFrontDeliverySettings GetFrontDeliverySettings() => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> GetGroupModifiers(IProduct product, IPriceCategory priceCategory) => throw new NotImplementedException();

        public HierarchicalMenu GetHierarchicalMenu() => throw new NotImplementedException();

        public Guid GetHostAgentId() => throw new NotImplementedException();

        public IDeliverySettings GetHostDeliverySettings() => throw new NotImplementedException();

        public IRestaurant GetHostRestaurant() => throw new NotImplementedException();

        public ITerminal GetHostTerminal() => throw new NotImplementedException();

        public IReadOnlyList<IPointOfSale> GetHostTerminalPointsOfSale() => throw new NotImplementedException();

        public IHostTerminalSettings GetHostTerminalSettings() => throw new NotImplementedException();

        public ITerminalsGroup GetHostTerminalsGroup() => throw new NotImplementedException();

        public IReadOnlyList<IRestaurantSection> GetIncludedInMenuSectionsByProduct(IProduct product) => throw new NotImplementedException();

        public IKitchenOrder GetKitchenOrderById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IKitchenOrder> GetKitchenOrders() => throw new NotImplementedException();

        public IMarketingSource GetMarketingSourceById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IMarketingSource> GetMarketingSources() => throw new NotImplementedException();

        /// <summary>
        /// Every call builds a new Moq order. The same id therefore yields different items on each
        /// call, and nothing stored links one call's result to another.
        /// </summary>
        public IOrder GetOrderById(Guid id)
        {
            // With Moq's default loose behavior, order members that are not set up return
            // defaults: zero or false for value types, empty for collections and arrays, and
            // otherwise null. Only Id and Items carry data.
            var order = new Mock<IOrder>();
            // Echoes the requested id back, so order.Id always equals the argument for whatever
            // Guid is passed.
            order.SetupGet(i => i.Id).Returns(id);
            // The five items are generated once, when this setup runs, and Returns keeps that
            // list. Reading Items twice on the same order gives the same list instance and the
            // same random values. Each item gets a new random Id, a random Deleted flag, an Amount
            // drawn from 1 to 10 and a Price from 100 to 10000. Its Product has only a fresh Id.
            // For example, an amount of 3 at a price of 250 means a line total of 750 for a caller
            // that multiplies the two. Deleted is random, so the count of non-deleted items varies
            // between zero and five.
            order.SetupGet(i => i.Items).Returns(5.Times(i => new OrderRootItem
            {
                Deleted = RandomValueGen.GetRandomBoolean(),
                Id = Guid.NewGuid(),
                Amount = RandomValueGen.GetRandomDecimal(1,10),
                Price = RandomValueGen.GetRandomDecimal(100,10000),
                Product = new Product
                {
                    Id = Guid.NewGuid()
                }
             }
            ).ToList());
            // Returns the mock's proxy object rather than the Mock wrapper, so callers see a plain
            // IOrder and cannot change its setups.
            return order.Object;
        }

        /// <summary>
        /// Queries that take an order, such as grouping its cooking items, throw, even when the
        /// order comes from GetOrderById above.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<IOrderCookingItem>> GetOrderItemProductGroups(IOrder order) => throw new NotImplementedException();

        /// <summary>
        /// Listing orders throws, so the orders from GetOrderById cannot be found through any
        /// listing or change-tracking query.
        /// </summary>
        public IReadOnlyList<IOrder> GetOrders(bool includeDeleted = false, bool excludeDeliveryOrders = false) => throw new NotImplementedException();

        public IOrderType GetOrderTypeById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IOrderType> GetOrderTypes() => throw new NotImplementedException();

        public byte[] GetOrganizationFingerprint() => throw new NotImplementedException();

        public IPastOrder GetPastOrder(Guid orderId, int orderNumber) => throw new NotImplementedException();

        public string GetPaymentSystemKey(IPaymentType paymentType) => throw new NotImplementedException();

        public IPaymentType GetPaymentTypeById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Built the same way as GetDiscountTypes: five PaymentType objects with random names, then
        /// one with a fixed name, six in all and new on each call.
        /// </summary>
        public IReadOnlyList<IPaymentType> GetPaymentTypes()
        {
            // Only Name is assigned on each PaymentType, and each name comes from the random
            // city-name generator, so names can repeat within one list.
            var paymentTypes = 5.Times(i => new PaymentType
                {
                    Name = RandomValueGen.GetRandomCityName()

                }).ToList();
            // The fixed-name payment type is always the last of the six entries, at index 5.
            paymentTypes.Add(new PaymentType()
            {
                Name = "PelnoLor"

            });
            // Returns a fresh List<PaymentType>, typed as a read-only list of IPaymentType.
            return paymentTypes;
        }

        public IReadOnlyList<IPaymentType> GetPaymentTypesToPayOutOnUser() => throw new NotImplementedException();

        public IPointOfSale GetPointOfSaleById(Guid id) => throw new NotImplementedException();

        public IPreliminaryOrder GetPreliminaryOrderById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IPreliminaryOrder> GetPreliminaryOrders() => throw new NotImplementedException();

        public decimal GetPrice(
            IProduct product,
            IProductSize productSize,
            IPriceCategory priceCategory,
            DateTime pricingTime) => throw new NotImplementedException();

        public IReadOnlyList<IPriceCategory> GetPriceCategories() => throw new NotImplementedException();

        public IPriceCategory GetPriceCategoryById(Guid id) => throw new NotImplementedException();

        public IProduct GetProductByBarcode(string barcode, bool includeDeleted = false) => throw new NotImplementedException();

        public IProduct GetProductById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductCategory> GetProductCategories() => throw new NotImplementedException();

        public IProductCategory GetProductCategoryById(Guid id) => throw new NotImplementedException();

        public IProductGroup GetProductGroupById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Checks the argument before doing anything else. A null group gets ArgumentNullException,
        /// and any non-null group gets NotImplementedException, so tests can tell the two cases
        /// apart by the exception type.
        /// </summary>
        public byte[] GetProductGroupMenuImage(IProductGroup productGroup)
        {
            // The null check comes first, so a null argument never reaches the
            // NotImplementedException below. The exception's parameter name is "productGroup".
            if (productGroup == null) throw new ArgumentNullException(nameof(productGroup));
            throw new NotImplementedException();
        }

        public IReadOnlyList<IProductGroup> GetProductGroups() => throw new NotImplementedException();

        /// <summary>
        /// Does the same as GetProductGroupMenuImage: null gives ArgumentNullException naming
        /// "product", and any other product gives NotImplementedException.
        /// </summary>
        public byte[] GetProductMenuImage(IProduct product)
        {
            if (product == null) throw new ArgumentNullException(nameof(product));
            throw new NotImplementedException();
        }

        public IReadOnlyList<IProduct> GetProducts() => throw new NotImplementedException();

        public IProductScale GetProductScaleById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductScale> GetProductScales() => throw new NotImplementedException();

        public IReadOnlyList<IProductSize> GetProductScaleSizes(IProductScale productScale) => throw new NotImplementedException();

        public IProductSize GetProductSizeById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductSize> GetProductSizes() => throw new NotImplementedException();

        public Dictionary<IProduct, decimal> GetProductsRemainingAmounts() => throw new NotImplementedException();

        public IProductStocksList GetProductStocksListById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductStocksList> GetProductStocksLists() => throw new NotImplementedException();

        public IReadOnlyList<IQuickMenuPage> GetQuickMenu(IRestaurantSection restaurantSection, DayOfWeek dayOfWeek) => throw new NotImplementedException();

        public Document GetReceiptMarkup(ChequeTask chequeTask, CashRegisterChequeExtensions chequeExtensions, ICashRegisterInfo cashRegister) => throw new NotImplementedException();

        public IRegion GetRegionById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IRegion> GetRegions() => throw new NotImplementedException();

        public IReadOnlyList<IDeliveryOrder> GetRelatedDeliveryOrders(IDeliveryOrder delivery) => throw new NotImplementedException();

        public IRemovalType GetRemovalTypeById(Guid id) => throw new NotImplementedException();

        public Document GetReportMarkupById(string reportId, ICashRegisterInfo cashRegister) => throw new NotImplementedException();

        public IPrinterRef GetReportPrinter() => throw new NotImplementedException();

        public IReserve GetReserveById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IReserve> GetReserves() => throw new NotImplementedException();

        public IRestaurantSection GetRestaurantSectionById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IRestaurantSection> GetRestaurantSections() => throw new NotImplementedException();

        public IRole GetRoleById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IRole> GetRoles() => throw new NotImplementedException();

        public ISectionSchema GetSectionSchemaById(Guid id) => throw new NotImplementedException();

        public ISectionSchema GetSectionSchemaByRestaurantSection(IRestaurantSection restaurantSection) => throw new NotImplementedException();

        public IReadOnlyList<ISectionSchema> GetSectionSchemas() => throw new NotImplementedException();

        public ISelectiveDiscountItemSettings GetSelectiveDiscountItemSettings(IOrder Order, IDiscountItem DiscountItem) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> GetSimpleModifiers(IProduct product, IPriceCategory priceCategory) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> GetSimpleModifiersByProduct(IProduct product) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> GetSplittableGroupModifiers(ICompoundItemTemplate compoundItemTemplate,
                                                                         IPriceCategory priceCategory) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> GetSplittableGroupModifiersByCompoundItemTemplate(
            ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> GetSplittableSimpleModifiers(ICompoundItemTemplate compoundItemTemplate,
                                                                           IPriceCategory priceCategory) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> GetSplittableSimpleModifiersByCompoundItemTemplate(
            ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public IStreet GetStreetById(Guid id) => throw new NotImplementedException();

        public IRole GetStrictAccordanceToScheduleUserRole(IUser user) => throw new NotImplementedException();

        public ISurveyItem GetSurveyItemById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ISurveyItem> GetSurveyItems() => throw new NotImplementedException();

        public ITable GetTableById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ITable> GetTables() => throw new NotImplementedException();

        public IReadOnlyList<ITaxCategory> GetTaxCategories() => throw new NotImplementedException();

        public ITaxCategory GetTaxCategoryById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ITemplatedModifierParams> GetTemplatedModifiersParamsByProduct(IProduct product) => throw new NotImplementedException();

        public ITerminal GetTerminalById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ITerminal> GetTerminals() => throw new NotImplementedException();

        public ITerminalsGroup GetTerminalsGroupById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IPointOfSale> GetTerminalsGroupPointsOfSale(ITerminalsGroup terminalsGroup) => throw new NotImplementedException();

        public IReadOnlyList<IRestaurantSection> GetTerminalsGroupRestaurantSections(ITerminalsGroup terminalsGroup) => throw new NotImplementedException();

        public IReadOnlyList<ITerminalsGroup> GetTerminalsGroups() => throw new NotImplementedException();

        public IReadOnlyList<ITerminal> GetTerminalsGroupTerminals(ITerminalsGroup terminalsGroup) => throw new NotImplementedException();

        public ITransportSettings GetTransportSettings() => throw new NotImplementedException();

        public IReadOnlyList<IDeliveryOrder> GetUpdatedDeliveryOrders(int revisionFrom) => throw new NotImplementedException();

        public IUser GetUser(ICredentials credentials) => throw new NotImplementedException();

        public IUser GetUserById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IRole> GetUserRoles(IUser user) => throw new NotImplementedException();

        public IReadOnlyList<IUser> GetUsers() => throw new NotImplementedException();

        public bool IsActiveForDeliveries(IDiscountType discountType) => throw new NotImplementedException();

        public bool IsAllCafeSessionsClosed() => throw new NotImplementedException();

        public bool IsAllCafeSessionsOpen() => throw new NotImplementedException();

        public bool IsDeliveryActive() => throw new NotImplementedException();

        public bool IsDeliveryConfirmationActive() => throw new NotImplementedException();

        public bool IsMultiCashRegisterConfiguration() => throw new NotImplementedException();

        public bool IsOrderHasVatInvoice(Guid orderId) => throw new NotImplementedException();

        public bool IsProductSellingRestricted(IProduct product) => throw new NotImplementedException();

        public CheckSplitResultDto NeedToSplitOrderBeforePayment(IOrder order) => throw new NotImplementedException();

        public void OpenCafeSession(ICredentials credentials) => throw new NotImplementedException();

        public bool OpenPersonalSession(ICredentials credentials, IRole role = null, IUser user = null) => throw new NotImplementedException();

        /// <summary>
        /// A call with only credentials and order binds to this overload rather than to the one
        /// with the optional cheque info. When two overloads fit, C# prefers the one that fills no
        /// optional parameter from its default. Both overloads throw.
        /// </summary>
        public void PayOrder(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public void PayOrder(ICredentials credentials, IOrder order, ChequeAdditionalInfo chequeAdditionalInfo = null) => throw new NotImplementedException();

        /// <summary>
        /// The same overload rule applies to this pair: calls with four arguments pick this
        /// overload. Both throw NotImplementedException.
        /// </summary>
        public void PayOrderAndPayOutOnUser(ICredentials credentials, IOrder order, IPaymentType PaymentType, decimal sum) => throw new NotImplementedException();

        public void PayOrderAndPayOutOnUser(ICredentials credentials, IOrder order, IPaymentType paymentType, decimal sum,
                                            ChequeAdditionalInfo chequeAdditionalInfo = null) => throw new NotImplementedException();

        public void PrepareDeliveryForSending(ICredentials credentials, IDeliveryOrder delivery, bool throwOnChanges = false) => throw new NotImplementedException();

        /// <summary>
        /// Print(printer, document) binds to this two-parameter overload, and only a call that
        /// passes checkIsCompleted reaches the other one. Neither prints anything; both throw.
        /// </summary>
        public bool Print(IPrinterRef printer, Document document) => throw new NotImplementedException();

        public bool Print(IPrinterRef printer, Document document, bool checkIsCompleted = false) => throw new NotImplementedException();

        public void PrintBanquet(ICredentials credentials, IReserve banquet) => throw new NotImplementedException();

        public void PrintBillCheque(ICredentials credentials, IOrder order, PrinterSelectionMode printerSelectionMode = PrinterSelectionMode.UseActive) => throw new NotImplementedException();

        public void PrintDeliveryBill(ICredentials credentials, IDeliveryOrder delivery) => throw new NotImplementedException();

        public void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> orderItems) => throw new NotImplementedException();

        public void PrintReceiptCheque(Guid cashRegisterId, Document document) => throw new NotImplementedException();

        public void PrintTableReservedCheque(ICredentials credentials, IReserve reserve) => throw new NotImplementedException();

        /// <summary>
        /// A call with three arguments matches both ProcessPrepay overloads equally, since each
        /// then fills its optional parameters from their defaults. Such calls may fail to compile
        /// unless they name or supply the extra argument. Either overload throws at run time.
        /// </summary>
        public void ProcessPrepay(ICredentials credentials, IOrder order, IPaymentItem PaymentItem, ChequeAdditionalInfo chequeAdditionalInfo = null) => throw new NotImplementedException();

        public void ProcessPrepay(ICredentials credentials, IOrder order, IPaymentItem paymentItem,
                                  ChequeAdditionalInfo chequeAdditionalInfo = null, OrganizationDetailsInfo organizationDetailsInfo = null) => throw new NotImplementedException();

        /// <summary>
        /// None of the Register methods store their handler or factory, and each throws instead of
        /// returning a disposable, so no callback passed to them is ever called.
        /// </summary>
        public IDisposable RegisterBeforePrintDocumentHandler(Func<(Guid cashRegisterId, Document document), TextDocumentExtensions> callback) => throw new NotImplementedException();

        public IDisposable RegisterCashRegisterFactory(ICashRegisterFactory cashRegisterFactory) => throw new NotImplementedException();

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor) => throw new NotImplementedException();

        public IDisposable RegisterCustomRoundingHandler(Func<IOrder, decimal> callback) => throw new NotImplementedException();

        public IDisposable RegisterExternalCourierServicesProvider(string providerId, Func<(Guid serviceId, string serviceName)[]> getServicesCallback) => throw new NotImplementedException();

        public IDisposable RegisterExternalOperation<TRequest, TResponse>(string serviceName, string operationName,
                                                                          Func<(TRequest request, string operationName, int pluginModuleId, Guid idempotentExternalOperationId), TResponse> callback,
                                                                          SerializationBinder binder = null, ISurrogateSelector surrogateSelector = null) => throw new NotImplementedException();

        public IDisposable RegisterExternalOperation(string serviceName, string operationName,
                                                     Func<(byte[] request, string operationName, int pluginModuleId, Guid idempotentExternalOperationId), byte[]> callback) => throw new NotImplementedException();

        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor, bool canProcessPaymentReturnWithoutOrder = false) => throw new NotImplementedException();

        public IDisposable RegisterScaleFactory(IScaleFactory scaleFactory) => throw new NotImplementedException();

        public bool RemoveOrderClient(ICredentials credentials, IOrder order, IClient client) => throw new NotImplementedException();

        /// <summary>
        /// Client search throws for any query. TryGetClientById and TryGetClientByPhone further
        /// down also throw, so this class offers no client lookup at all.
        /// </summary>
        public IReadOnlyList<IClient> SearchClients(string query,
                                                    SearchType searchType = SearchType.OnlyByBeginningFromWords,
                                                    ClientFields fields =
                                                        ClientFields.Description | ClientFields.Email |
                                                        ClientFields.MobilePhone | ClientFields.Name |
                                                        ClientFields.RecentlyPhone) => throw new NotImplementedException();

        public IReadOnlyList<IClient> SearchClients(ICredentials credentials, string query,
                                                    SearchType searchType = SearchType.OnlyByBeginningFromWords,
                                                    ClientFields fields =
                                                        ClientFields.Description | ClientFields.Email |
                                                        ClientFields.MobilePhone | ClientFields.Name |
                                                        ClientFields.RecentlyPhone) => throw new NotImplementedException();

        public IDiscountCard SearchDiscountCardByNumber(string cardNumber) => throw new NotImplementedException();

        public IReadOnlyList<IStreet> SearchStreets(string query, SearchType searchType = SearchType.OnlyByBeginningFromWords,
                                                    StreetFields fields = StreetFields.Description,
                                                    IReadOnlyList<ICity> cities = null) => throw new NotImplementedException();

        public void SendDelivery(ICredentials credentials, IDeliveryOrder delivery) => throw new NotImplementedException();

        public void SendHrsCardTransactionToServer(Guid orderId, string guestName, string guestId, string roomNumber) => throw new NotImplementedException();

        public IReadOnlyList<IOrder> SplitOrderBetweenCashRegisters(ICredentials credentials, IOrder order) => throw new NotImplementedException();

        public void StartCourseCooking(
            ICredentials credentials,
            IOrder order,
            OrderItemCourse course) => throw new NotImplementedException();

        public void StartProductsCooking(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> products) => throw new NotImplementedException();

        public void StartService(ICredentials credentials, IOrder order, IOrderServiceItem service) => throw new NotImplementedException();

        public void StopService(ICredentials credentials, IOrder order, IOrderServiceItem service) => throw new NotImplementedException();

        /// <summary>
        /// Accepts any credentials and edit session without reading them, and returns a new loose
        /// Moq ISubmittedEntities on each call. The edits in the session are not applied to
        /// anything, including orders returned by GetOrderById.
        /// </summary>
        public ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            // Nothing is set up on this mock, so every member of the result returns Moq's
            // defaults. Collection members come back empty, which tells callers that no entities
            // were submitted.
            return new Mock<ISubmittedEntities>().Object;
        }

        /// <summary>
        /// Editing the current order throws before the callback runs, so no order is handed to it.
        /// </summary>
        public void TryEditCurrentOrder(Action<(IOrder order, IOperationService acquiredOperationService, IViewManager viewManager)> callback) => throw new NotImplementedException();

        public IPrinterRef TryGetBillPrinter(IRestaurantSection section = null, bool checkIsConfigured = false) => throw new NotImplementedException();

        public ICafeSession TryGetCafeSessionByCashRegister(ICashRegisterInfo cashRegister) => throw new NotImplementedException();

        public ICafeSession TryGetCafeSessionById(Guid id) => throw new NotImplementedException();

        public ICashRegisterInfo TryGetCashRegisterInfoById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductGroup> TryGetChildGroupsByProductGroup(IProductGroup productGroup) => throw new NotImplementedException();

        public IReadOnlyList<IProduct> TryGetChildProductsByProductGroup(IProductGroup productGroup) => throw new NotImplementedException();

        public ICity TryGetCityById(Guid id) => throw new NotImplementedException();

        public IClient TryGetClientById(Guid id) => throw new NotImplementedException();

        public IClient TryGetClientByPhone(string phone) => throw new NotImplementedException();

        public IClient TryGetClientByPhone(ICredentials credentials, string phone) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> TryGetCommonGroupModifiersByCompoundItemTemplate(ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> TryGetCommonSimpleModifiersByCompoundItemTemplate(ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public ICompoundItemTemplate TryGetCompoundItemTemplateById(Guid id) => throw new NotImplementedException();

        public IConception TryGetConceptionById(Guid id) => throw new NotImplementedException();

        public IDeliveryCancelCause TryGetDeliveryCancelCauseById(Guid id) => throw new NotImplementedException();

        public IDeliveryOrder TryGetDeliveryOrderById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<IProductSize> TryGetDisabledSizesByProduct(IProduct product) => throw new NotImplementedException();

        public IDiscountCard TryGetDiscountCardById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Id lookups for discount and payment types throw, so the entries returned by
        /// GetDiscountTypes and GetPaymentTypes can be used directly but not found again by id.
        /// </summary>
        public IDiscountType TryGetDiscountTypeById(Guid id) => throw new NotImplementedException();

        public IPrinterRef TryGetDocumentPrinter(IRestaurantSection section = null, bool checkIsConfigured = false) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> TryGetGroupModifiersByProduct(IProduct product) => throw new NotImplementedException();

        public IReadOnlyList<IRestaurantSection> TryGetIncludedInMenuSectionsByProduct(IProduct product) => throw new NotImplementedException();

        public IKitchenOrder TryGetKitchenOrderById(Guid id) => throw new NotImplementedException();

        public IMarketingSource TryGetMarketingSourceById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Unlike GetOrderById, this Try variant throws for every id instead of returning a
        /// generated order. Code that moves from one method to the other changes from getting data
        /// to getting an exception.
        /// </summary>
        public IOrder TryGetOrderById(Guid id) => throw new NotImplementedException();

        public string TryGetOrderExternalDataByKey(Guid orderId, string key) => throw new NotImplementedException();

        public string TryGetOrderExternalDataByKey(IOrder order, string key) => throw new NotImplementedException();

        public IOrderType TryGetOrderTypeById(Guid id) => throw new NotImplementedException();

        public IProductGroup TryGetParentByProduct(IProduct product) => throw new NotImplementedException();

        public IProductGroup TryGetParentByProductGroup(IProductGroup productGroup) => throw new NotImplementedException();

        public IPaymentType TryGetPaymentTypeById(Guid id) => throw new NotImplementedException();

        public IPointOfSale TryGetPointOfSaleById(Guid id) => throw new NotImplementedException();

        public IPreliminaryOrder TryGetPreliminaryOrderById(Guid id) => throw new NotImplementedException();

        public IPriceCategory TryGetPriceCategoryById(Guid id) => throw new NotImplementedException();

        public IProduct TryGetProductById(Guid id) => throw new NotImplementedException();

        public IProductCategory TryGetProductCategoryById(Guid id) => throw new NotImplementedException();

        public IProductGroup TryGetProductGroupById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// This Try variant has no null check, so null and non-null groups alike get
        /// NotImplementedException. The same holds for TryGetProductMenuImage on the next member.
        /// </summary>
        public byte[] TryGetProductGroupMenuImage(IProductGroup productGroup) => throw new NotImplementedException();

        public byte[] TryGetProductMenuImage(IProduct product) => throw new NotImplementedException();

        public IProductScale TryGetProductScaleById(Guid id) => throw new NotImplementedException();

        public IProductSize TryGetProductSizeById(Guid id) => throw new NotImplementedException();

        public IProductStocksList TryGetProductStocksListById(Guid id) => throw new NotImplementedException();

        public IPrinterRef TryGetReceiptChequePrinter(bool checkIsConfigured = false) => throw new NotImplementedException();

        public IRegion TryGetRegionById(Guid id) => throw new NotImplementedException();

        public IRemovalType TryGetRemovalTypeById(Guid id) => throw new NotImplementedException();

        public IReserve TryGetReserveByExternalId(Guid externalId) => throw new NotImplementedException();

        public IReserve TryGetReserveById(Guid id) => throw new NotImplementedException();

        public IRestaurantSection TryGetRestaurantSectionById(Guid id) => throw new NotImplementedException();

        public IRole TryGetRoleById(Guid id) => throw new NotImplementedException();

        public ISectionSchema TryGetSectionSchemaById(Guid id) => throw new NotImplementedException();

        public ISectionSchema TryGetSectionSchemaByRestaurantSection(IRestaurantSection restaurantSection) => throw new NotImplementedException();

        public ISelectiveDiscountItemSettings TryGetSelectiveDiscountItemSettings(IOrder Order, IDiscountItem DiscountItem) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> TryGetSimpleModifiersByProduct(IProduct product) => throw new NotImplementedException();

        public IReadOnlyList<IGroupModifier> TryGetSplittableGroupModifiersByCompoundItemTemplate(
            ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public IReadOnlyList<ISimpleModifier> TryGetSplittableSimpleModifiersByCompoundItemTemplate(
            ICompoundItemTemplate compoundItemTemplate) => throw new NotImplementedException();

        public IPrinterRef TryGetStickerPrinter(IRestaurantSection section = null, bool checkIsConfigured = false) => throw new NotImplementedException();

        public IStreet TryGetStreetById(Guid id) => throw new NotImplementedException();

        public ISurveyItem TryGetSurveyItemById(Guid id) => throw new NotImplementedException();

        public ITable TryGetTableById(Guid id) => throw new NotImplementedException();

        public ITaxCategory TryGetTaxCategoryById(Guid id) => throw new NotImplementedException();

        public IReadOnlyList<ITemplatedModifierParams> TryGetTemplatedModifiersParamsByProduct(IProduct product) => throw new NotImplementedException();

        public ITerminal TryGetTerminalById(Guid id) => throw new NotImplementedException();

        public ITerminalsGroup TryGetTerminalsGroupById(Guid id) => throw new NotImplementedException();

        public IUser TryGetUserById(Guid id) => throw new NotImplementedException();

        /// <summary>
        /// Both UpdateDiscountCard overloads throw. The only difference between them is whether a
        /// new card number is passed, and neither looks up the card by id.
        /// </summary>
        public IDiscountCard UpdateDiscountCard(Guid id, string cardNumber, string ownerName, IPriceCategory priceCategory, IDiscountType cardDiscountType) => throw new NotImplementedException();

        public IDiscountCard UpdateDiscountCard(Guid id, string ownerName, IPriceCategory priceCategory, IDiscountType cardDiscountType) => throw new NotImplementedException();

        /// <summary>
        /// All optional arguments default to null, so a caller can name just the fields to change.
        /// The call throws whatever is passed, and AddButtonToPaymentScreen throws too, so there is
        /// never a button id to update.
        /// </summary>
        public void UpdatePaymentScreenButtonState(
            Guid buttonId,
            string caption = null,
            bool? isChecked = null,
            bool? isEnabled = null,
            string iconGeometry         = null) => throw new NotImplementedException();

        #endregion
        }
}
#pragma warning restore
