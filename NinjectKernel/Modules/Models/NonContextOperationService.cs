/*
 * Provides an IOperationService that runs with no real front-end context behind it. Most
 * operations do nothing or return a fixed answer: true for checks, null for lookups, and no effect
 * for cancellations and edits. Message methods print tagged text to the console instead. The list
 * and order lookups build new random objects on each call, using PeanutButter random values, the
 * Times extension and Moq mocks. No state is shared between calls, so the methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Faker.Extensions;
using Moq;
using PeanutButter.RandomGenerators;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.DataTransferObjects;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.PreliminaryOrders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using TimeSpan = System.TimeSpan;

namespace NinjectKernel.Modules.Models
{
    public partial class NonContextOperationService : IOperationService
    {
        public bool AddClientToOrder(ICredentials credentials, IOrder order, IClient client)
        {
            // Reports success without touching the order or the client, so callers go on as if the
            // client had been attached.
            return true;
        }

        public IPaymentItem AddDonation(ICredentials credentials, IOrder order, IDonationType donationType, IPaymentType paymentType,
            IPaymentItemAdditionalData additionalData, bool isProcessed, decimal donationSum)
        {
            // No payment item is built, so callers get null here.
            return null;
        }

        public void AddErrorMessage(string message, string sender)
        {
            // Message and sender go on separate lines, and the level tag at the front tells
            // errors, warnings and notifications apart in the console output.
            Console.WriteLine($"[MESSAGE][ERROR] {message}\n         sender: {sender}");
        }

        public void AddErrorMessage(string message, string sender, TimeSpan? timeout)
        {
            // A null timeout prints as empty text, so the line ends right after "timeout: ".
            Console.WriteLine($"[MESSAGE][ERROR] {message}\n         sender: {sender}\n        timeout: {timeout}");
        }

        public void AddNotificationMessage(string message, string sender)
        {
            Console.WriteLine($"[MESSAGE][INFO] {message}\n        sender: {sender}");
        }

        public void AddNotificationMessage(string message, string sender, TimeSpan? timeout)
        {
            Console.WriteLine($"[MESSAGE][INFO] {message}\n        sender: {sender}\n       timeout: {timeout}");
        }

        public void AddWarningMessage(string message, string sender)
        {
            Console.WriteLine($"[MESSAGE][WARN] {message}\n        sender: {sender}");
        }

        public void AddWarningMessage(string message, string sender, TimeSpan? timeout)
        {
            Console.WriteLine($"[MESSAGE][WARN] {message}\n        sender: {sender}\n       timeout: {timeout}");
        }

        public ICredentials AuthenticateByPin(string pin)
        {
            // Every pin gives null, so no credentials are ever produced here.
            return null;
        }

        public string BillOrder(ICredentials credentials, IOrder order, int tapeWidth)
        {
            return null;
        }

        public IDeliveryTerminalWorkload CalculateDeliveryTerminalWorkload()
        {
            return null;
        }

        public byte[] CallExternalOperation(string serviceName, string operationName, byte[] request)
        {
            return null;
        }

        /// <summary>
        /// Cancellations, deletions and edits from here down to ChangePreliminaryOrder change
        /// nothing and throw nothing.
        /// </summary>
        public void CancelBill(ICredentials credentials, IOrder order)
        {
        }

        public void CancelNewDelivery(ICredentials credentials, IDeliveryOrder delivery, IDeliveryCancelCause cancelCause)
        {
        }

        public void CancelNewDeliveryAndHideItemsFromOlap(ICredentials credentials, IDeliveryOrder delivery, IDeliveryCancelCause cancelCause)
        {
        }

        public void CancelReserve(ICredentials credentials, IReserve reserve, ReserveCancelReason reason)
        {
        }

        public bool CanProductBePaidWithPaymentType(IProduct product, IPaymentType paymentType)
        {
            // Every product and payment type pairing is allowed.
            return true;
        }

        public void ChangeDeliveryOpinion(Guid DeliveryId, string OpinionComment, IDictionary<Guid, int> Marks)
        {
        }

        public void ChangePreliminaryOrder(IPreliminaryOrder order, string newNumber, string newOriginName,
            IReadOnlyList<PreliminaryOrderItemProduct> newProducts)
        {
        }

        public IReadOnlyList<IDiscountType> GetDiscountTypes()
        {
            // Times runs the lambda five times and gathers the results. ToList makes the list
            // growable, which lets the fixed entry be appended below.
            var result = 5.Times(i =>
                    new DiscountType { Name = RandomValueGen.GetRandomCityName() }
                )
                .ToList();

            // The "PelnoLor" name is the only stable entry, so callers can find it by name even
            // though the other five change each time.
            result.Add(new DiscountType { Name = "PelnoLor" });
            return result;
        }

        public IOrder GetOrderById(Guid id)
        {
            // The mock is loose by Moq's default, so any property not set up below returns its
            // type's default value, such as null or zero.
            var result = new Mock<IOrder>();

            // The returned order carries the id that was asked for, so callers that compare ids
            // still match.
            result.SetupGet(i => i.Id).Returns(id);
            // The list is built once, when this setup runs. Every read of Items on this order
            // gives the same five items, while a new call to GetOrderById gives new ones. Deleted
            // is random, so some items may come back flagged as deleted.
            result.SetupGet(i => i.Items)
                .Returns(5.Times(i => new OrderRootItem()
                    {
                        Deleted = RandomValueGen.GetRandomBoolean(),
                        Id = Guid.NewGuid(),
                        Amount = RandomValueGen.GetRandomDecimal(1, 10),
                        Price = RandomValueGen.GetRandomDecimal(100, 10_000),
                        Product = new Product()
                        {
                            Id = Guid.NewGuid()
                        },
                    }
                ).ToList<IOrderRootItem>());

            return result.Object;
        }

        public IReadOnlyList<IPaymentType> GetPaymentTypes()
        {
            // Mirrors GetDiscountTypes: five random names followed by the fixed "PelnoLor" entry
            // last.
            var result = 5.Times(i =>
                    new PaymentType { Name = RandomValueGen.GetRandomCityName() }
                )
                .ToList();

            result.Add(new PaymentType { Name = "PelnoLor" });
            return result;
        }

        public ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            // A bare mock with nothing set up, so every member returns Moq's default value.
            return new Mock<ISubmittedEntities>().Object;
        }
    }
}
