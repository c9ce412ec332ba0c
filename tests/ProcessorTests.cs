/*
 * Drives the plug-in's cheque and payment processors directly against a TestEnvironment. An order
 * is opened on the in-memory host, optionally checked in and discounted through an edit session,
 * and then the processor's result is inspected. The cheque test flattens the returned markup into
 * text lines and looks for the expected entries. The other tests check that the processors return
 * nothing or throw when their input is incomplete.
 */
using System;
using System.Linq;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using FrontHost;
using Processors.PelnoLor;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The host's licence refuses the processors' registration, so these call them as the host
    /// would once registered.
    /// </summary>
    public class ProcessorTests
    {
        [Fact]
        public void ChequeGetsTextBlocksGiftsDiscountsAndPointsOfTheCheckedInOrder()
        {
            using (var env = new TestEnvironment())
            {
                // The plug-in is created before the order is opened, unlike the test below, which
                // never starts it.
                env.StartPlugin();
                var order = env.Host.OpenOrder(3, ("Pizza", 1));
                order.SetPromocode("SALE10");
                // Checking in with 500 points gives the balance that the cheque later reports as
                // the balance before the operation.
                order.CheckIn(new UserCheckinData { UserPhone = TestEnvironment.GuestPhone, TotalPoints = 500 });
                env.Host.Add(3, ("Lemonade", 2));
                var session = env.Host.CreateEditSession();
                // The gift is the Coffee product that TestEnvironment adds at price 150, and it is
                // marked as already given.
                session.AddGift(order, env.Gift, 1, 0, isGiven: true);
                // Asks for a write-off of 30 points, which reappears on the cheque as -30 and is
                // part of the -130 total.
                session.CalcAndAddPelnoLorDiscount(order, LogManager.LogDIController.GetLogger("test"), order.GetCalcData(), 30);
                // Changes take effect only after submitting the session under the plug-in user's
                // PIN.
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);

                var result = new PelnoLorChequeTaskProcessor().BeforeDoCheckAction(new ChequeTask { OrderId = order.Id }, null, null, null);

                // Pair elements become "left right" and every other element becomes its text, so
                // each asserted string below is one whole markup element.
                var lines = result.AfterCheque.Single().Markup.Elements()
                    .Select(e => e.Name == "pair" ? $"{e.Attribute("left").Value} {e.Attribute("right").Value}" : e.Value).ToList();
                Assert.Contains("Промокод SALE10: скидка 10%", lines);
                Assert.Contains(" Coffee", lines);
                Assert.Contains("Списано бонусов: -30", lines);
                // The 10% promo code on 640 for Pizza plus 2×180 = 360 for Lemonade gives 64 + 36
                // = 100.
                Assert.Contains("Скидка по акциям: -100.00", lines);
                Assert.Contains(" Pizza -64.00", lines);
                Assert.Contains(" Lemonade -36.00", lines);
                // The 100 of promo discount plus the 30 points written off gives 130.
                Assert.Contains("Итого скидка: -130.00", lines);
                Assert.Contains("Бонусов (до операции): 500", lines);
                Assert.Contains("Бонусов (после операции): 514", lines);
            }
        }

        [Fact]
        public void ChequeOfAnOrderWithoutSuccessfulCalculationGetsNothing()
        {
            using (var env = new TestEnvironment())
            {
                var order = env.Host.OpenOrder(4, ("Pizza", 1));
                var processor = new PelnoLorChequeTaskProcessor();

                // This order was opened but never checked in or calculated, so the processor adds
                // no cheque markup.
                Assert.Null(processor.BeforeDoCheckAction(new ChequeTask { OrderId = order.Id }, null, null, null).AfterCheque);
                // A task with no order id set is also answered with null markup rather than an
                // exception.
                Assert.Null(processor.BeforeDoCheckAction(new ChequeTask(), null, null, null).AfterCheque);
            }
        }

        [Fact]
        public void PelnoLorPayIsRefusedWithoutCustomData()
        {
            using (new TestEnvironment())
            {
                var processor = new PelnoLorPaymentProcessor();

                // Without CustomData the payment is refused with PaymentActionFailedException.
                Assert.Throws<PaymentActionFailedException>(() =>
                    processor.CollectData(Guid.NewGuid(), Guid.NewGuid(), null, null, null, new PaymentDataContext()));
                // Any non-empty CustomData is enough for CollectData to pass; the test fails if
                // this call throws.
                processor.CollectData(Guid.NewGuid(), Guid.NewGuid(), null, null, null, new PaymentDataContext { CustomData = "from loyalty" });
            }
        }
    }
}
