/*
 * Applies a loyalty calculation to an order through an edit session and checks what lands in the
 * order. The discount and the written-off points each become a payment of their own type, and the
 * gift becomes a line priced at zero that is marked as a gift but not yet given. A calculation
 * with error status adds no payment and no points.
 */
using System.Linq;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using FrontHost;
using LogManager;
using Xunit;

namespace Tests
{
    public class DiscountTests
    {
        [Fact]
        public void CalculatedDiscountPointsAndGiftsGoIntoTheOrder()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var order = env.Host.OpenOrder(6, ("Pizza", 1));
                order.SetPromocode("SALE10");
                env.Host.Add(6, ("Lemonade", 2));
                var session = env.Host.CreateEditSession();

                // This uses the calculation the plugin cached when Lemonade was added. The 100
                // discount below matches the 1000 list total (640 + 360) less the 900 of new
                // prices that this cart and promocode get in OrderEventsTests. The 30 points come
                // back as the PelnoLor payment.
                session.CalcAndAddPelnoLorDiscount(order, LogDIController.GetLogger("test"), order.GetCalcData(), 30);
                session.AddGift(order, env.Gift, 1);
                // The session is submitted under the plugin user, authenticated by its PIN.
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);

                Assert.Equal(100m, order.PaymentList.Single(p => p.Type.Name == "PelnoLorDiscount").Sum);
                Assert.Equal(30m, order.PaymentList.Single(p => p.Type.Name == "PelnoLor").Sum);
                Assert.Equal(100m, order.GetDiscount());
                Assert.Equal(30m, order.GetPoints());
                var gift = order.ItemList.Single(i => i.Product == env.Gift);
                Assert.Equal(0m, gift.ResultSum);
                Assert.True(gift.IsGift());
                Assert.False(gift.IsGiven());
            }
        }

        [Fact]
        public void FailedCalculationAddsNothing()
        {
            using (var env = new TestEnvironment())
            {
                // No plugin is started here; the error response is passed in directly.
                var order = env.Host.OpenOrder(6, ("Pizza", 1));
                var session = env.Host.CreateEditSession();

                session.CalcAndAddPelnoLorDiscount(order, LogDIController.GetLogger("test"), new CalcResponce { Status = ResponceStatus.error }, 30);
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);

                Assert.Empty(order.PaymentList);
                Assert.Equal(0m, order.GetPoints());
            }
        }
    }
}
