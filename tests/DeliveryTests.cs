using System;
using System.Linq;
using LogManager;
using PridaRel.Clients;
using PridaRel.Models;
using Xunit;

namespace Tests
{
    public class DeliveryTests
    {
        [Fact]
        public void PartnerDeliveryBecomesOnePurchaseUnderThePartnersCartId()
        {
            using (var env = new TestEnvironment())
            {
                var existing = Guid.NewGuid();
                // Brought before StartPlugin, so this delivery already exists when the plugin
                // starts; the Add to order 9 further down changes it.
                env.Host.BringDelivery(9, existing, "EVO", null, ("Pizza", 1));
                env.StartPlugin();
                var deliveryId = Guid.Parse(TestEnvironment.PartnerDeliveryId);

                // The source is lowercase here, yet the purchase below carries order number 10 and
                // the partner's cart id, so both spellings count as the partner's source.
                env.Host.BringDelivery(10, deliveryId, "evo", "+79001234567", ("Pizza", 1));
                env.Host.BringDelivery(11, Guid.NewGuid(), "SITE", "+79007654321", ("Pizza", 1));
                // This repeats the delivery id under number 12, and the Single checks below still
                // find only one lookup and one purchase.
                env.Host.BringDelivery(12, deliveryId, "EVO", "+79001234567", ("Pizza", 1));
                env.Host.Add(9, ("Lemonade", 1));

                // A delivery that existed at start-up is not recorded when it changes.
                Assert.Empty(env.Received($"orders/{existing}"));
                Assert.Single(env.Received($"orders/{deliveryId}"));
                // There is one purchase in all: the SITE delivery and the pre-existing one add
                // none.
                var purchase = env.Received("api/v2/purchases/new").Single();
                Assert.Equal($"10 / {deliveryId}", purchase["order_num"]);
                Assert.Equal("501", purchase["cart_id"]);
                // The phone is sent without the leading plus it had in the host.
                Assert.Equal("79001234567", purchase["user_phone"]);
                Assert.Equal("1", purchase["force_complete"]);
            }
        }

        [Fact]
        public void FailedPartnerLookupCreatesNoPurchase()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var unknown = Guid.NewGuid();

                env.Host.BringDelivery(20, unknown, "EVO", null, ("Pizza", 1));

                Assert.Single(env.Received($"orders/{unknown}"));
                Assert.Empty(env.Received("api/v2/purchases/new"));
            }
        }

        [Fact]
        public void PartnerClientsConnectAndFindTheCartIdOnlyWithTheRightToken()
        {
            using (var env = new TestEnvironment())
            {
                var logger = LogDIController.GetLogger(nameof(DeliveryTests)).GetSerilogLogger();
                var register = new RegisterClient(logger, env.Server.BaseUrl + "connect");

                var connected = register.Connect("REG-7F3A", "0b6f6a52-6a0c-4d4b-9a1f-2d3e4f5a6b7c");
                var refused = register.Connect("WRONG", "0b6f6a52-6a0c-4d4b-9a1f-2d3e4f5a6b7c");

                Assert.Equal("PARTNER-TOKEN-1", connected.Data.AccessToken);
                // The 422 answer carries no data; the message from its registration_token error
                // entry surfaces as ErrorException.
                Assert.Equal("Регистрационный токен не найден", refused.ErrorException.Message);

                // The address and token returned by the connect call are all the delivery client
                // needs to reach the partner's orders endpoint.
                var config = new NorvimexClientConfig { ApiUrl = connected.Data.ApiUrl, AccessToken = connected.Data.AccessToken };
                var deliveryId = Guid.Parse(TestEnvironment.PartnerDeliveryId);
                Assert.Equal(501, new DeliveryClient(logger, config).GetDeliveryCalcId(deliveryId));
                config.AccessToken = "WRONG";
                Assert.Null(new DeliveryClient(logger, config).GetDeliveryCalcId(deliveryId));
            }
        }
    }
}
