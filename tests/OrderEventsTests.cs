using System;
using System.Linq;
using System.Threading;
using Clients;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using Clients.PelnoLorClients.Queues;
using FrontHost;
using Newtonsoft.Json.Linq;
using Ninject;
using RestSharp;
using Xunit;

namespace Tests
{
    public class OrderEventsTests
    {
        [Fact]
        public void PluginStartsItsPartsGoesOnPastTheLicenceRefusalAndReleasesThemOnDispose()
        {
            using (var env = new TestEnvironment())
            {
                // A request that failed earlier: the savior worker must send it once it ticks.
                ClientsDIController.Kernel.Get<IFailedRequestQueue>().Enqueue(
                    new RestRequest("api/v2/users/info", Method.Get).AddParameter("user_phone", TestEnvironment.GuestPhone));

                // The plugin starts after the queue already holds a request, so the worker has
                // something to send.
                var plugin = env.StartPlugin();

                Assert.Contains(env.Host.OrderEditScreenButtons, b => b.Caption == "PelnoLor");
                Assert.Contains(env.Host.Buttons, b => b.Caption == "Конфигурация клиента Norvimex");
                // There are three host subscriptions while the plugin runs, and Dispose below
                // releases all of them.
                Assert.Equal(3, env.Host.Subscriptions);
                Assert.True(SpinWait.SpinUntil(() => env.Received("api/v2/users/info").Any(), TimeSpan.FromSeconds(30)));

                plugin.Dispose();
                Assert.Empty(env.Host.OrderEditScreenButtons);
                Assert.Empty(env.Host.Buttons);
                Assert.Equal(0, env.Host.Subscriptions);
            }
        }

        [Fact]
        public void ChangedOpenOrderIsCalculatedWithItsCartAndPromocodeAndCached()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var order = env.Host.OpenOrder(1, ("Pizza", 1));
                order.SetPromocode("SALE10");
                // Opening the order and setting a promocode send no calculation, so nothing is
                // cached yet.
                Assert.Null(order.GetCalcData());

                env.Host.Add(1, ("Lemonade", 2));

                // Adding Lemonade is the change that brings the single calculation request.
                var calc = env.Received("api/v2/marketing-actions/calc").Single();
                // Promocodes go as a JSON array, and the cart goes as a JSON object whose property
                // values are the lines.
                Assert.Equal("[\"SALE10\"]", calc["promocodes"]);
                var cart = JObject.Parse(calc["cart"]).Properties().Select(p => p.Value).ToList();
                // Each line's sku is the product's Guid; the prices are 640 for the Pizza line and
                // 360 for the line of two Lemonades.
                Assert.Equal(new[] { "Pizza", "Lemonade" }, cart.Select(p => env.Host.GetProductById(Guid.Parse((string)p["sku"])).Name));
                Assert.Equal(new[] { 640m, 360m }, cart.Select(p => (decimal)p["price"]));
                var cached = order.GetCalcData();
                Assert.Equal(ResponceStatus.ok, cached.Status);
                Assert.Equal(900m, cached.Cart.Positions.Sum(p => p.NewPrice));

                // An order whose cart cannot be built (two lines with one id) is not calculated,
                // and later changes still are.
                var broken = env.Host.OpenOrder(2, ("Pizza", 1));
                // Gives the broken order a second line that reuses the first line's id.
                broken.ItemList.Add(new OrderItem { Id = broken.ItemList[0].Id, Product = env.Gift, Amount = 1, Price = 150 });
                env.Host.Add(2, ("Lemonade", 1));
                env.Host.Add(1, ("Lemonade", 1));
                // There are two requests in all, from the first change to order 1 and the last
                // one; the change to order 2 sent none.
                Assert.Equal(2, env.Received("api/v2/marketing-actions/calc").Length);
            }
        }

        [Fact]
        public void OnlyOpenOrdersLastSavedOnThisTerminalAreCalculated()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var other = env.Host.OpenOrder(1, ("Pizza", 1));
                // A fresh Terminal marks order 1 as last saved elsewhere, and its change below
                // brings no calculation.
                other.LastChangedTerminal = new Terminal();
                env.Host.Add(1, ("Lemonade", 1));
                env.Host.OpenOrder(2, ("Pizza", 1));
                // Closing order 2 still sends a purchase, numbered as the order number, a slash,
                // then the order id.
                env.Host.Close(2);

                // Neither the change on the other terminal nor the opening and closing of order 2
                // sends a calculation.
                Assert.Empty(env.Received("api/v2/marketing-actions/calc"));
                Assert.Equal(new[] { $"2 / {env.Host.Find(2).Id}" }, env.Received("api/v2/purchases/new").Select(q => q["order_num"]));
            }
        }

        [Fact]
        public void ClosedOrderWithoutCheckInIsAnAnonymousPurchase()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var order = env.Host.OpenOrder(5, ("Pizza", 1), ("Lemonade", 1));
                order.SetPromocode("SALE10");

                env.Host.Close(5);

                var purchase = env.Received("api/v2/purchases/new").Single();
                Assert.Equal($"5 / {order.Id}", purchase["order_num"]);
                // Without a check-in no guest phone is sent, and no points are written off.
                Assert.Null(purchase["user_phone"]);
                Assert.Equal("0", purchase["discount_points_writeoff"]);
                Assert.Equal("1", purchase["force_complete"]);
                Assert.Equal("[\"SALE10\"]", purchase["promocodes"]);
                // There is one cart entry per order line: Pizza and Lemonade.
                Assert.Equal(2, JObject.Parse(purchase["cart"]).Count);
                Assert.Equal("Cash", (string)JObject.Parse(purchase["attrs"])["payment_type"]);
                Assert.True(env.Server.Loyalty.Purchases[$"5 / {order.Id}"].Value<bool>("is_completed"));
            }
        }

        [Fact]
        public void ClosedCheckedInOrderIsTheGuestsPurchaseAndItsGiftsAreSentOnce()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var order = env.Host.OpenOrder(7, ("Pizza", 1));
                // The guest checks in holding 500 points, and 30 of them are set to be written
                // off.
                order.CheckIn(new UserCheckinData { UserPhone = TestEnvironment.GuestPhone, TotalPoints = 500 });
                order.SetPoints(30);
                var session = env.Host.CreateEditSession();
                session.AddGift(order, env.Gift, 1);
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);

                env.Host.Close(7);
                // The order is closed twice, yet the assertions below find only one purchase and
                // one gift purchase.
                env.Host.Close(7);

                var purchase = env.Received("api/v2/purchases/new").Single();
                Assert.Equal(TestEnvironment.GuestPhone, purchase["user_phone"]);
                Assert.Equal("30", purchase["discount_points_writeoff"]);
                // Only the Pizza is in the cart; the gift line is left out.
                Assert.Single(JObject.Parse(purchase["cart"]).Properties());
                var gift = env.Received("api/v2/gifts/purchases/new").Single();
                // The gift id is compared with its surrounding quotes trimmed.
                Assert.Equal(TestEnvironment.GiftSku.ToString(), gift["gift_id"].Trim('"'));
                Assert.Equal($"7 / {order.Id}", gift["order_num"]);
                Assert.True(order.ItemList.Single(i => i.Product == env.Gift).IsGiven());
                Assert.Equal(500 + 32 - 30, (int)env.Server.Loyalty.FindUser(TestEnvironment.GuestPhone)["points"]);

                // A gift the answering service refuses is not offered again.
                var unknownGift = env.Host.AddProduct("Cake", 200);
                var cakeOrder = env.Host.OpenOrder(9, ("Pizza", 1));
                cakeOrder.CheckIn(new UserCheckinData { UserPhone = TestEnvironment.GuestPhone, TotalPoints = 500 });
                session = env.Host.CreateEditSession();
                session.AddGift(cakeOrder, unknownGift, 1);
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);
                env.Host.Close(9);
                Assert.True(cakeOrder.ItemList.Single(i => i.Product == unknownGift).IsGiven());
            }
        }

        [Fact]
        public void StornedOrderCancelsItsGiftsReturnsItsItemsAndItsReceiptIsReportedUnderItsNumber()
        {
            using (var env = new TestEnvironment())
            {
                env.StartPlugin();
                var order = env.Host.OpenOrder(8, ("Pizza", 1), ("Lemonade", 1));
                order.CheckIn(new UserCheckinData { UserPhone = TestEnvironment.GuestPhone, TotalPoints = 500 });
                var session = env.Host.CreateEditSession();
                session.AddGift(order, env.Gift, 1);
                env.Host.SubmitChanges(env.Host.AuthenticateByPin(Host.PluginUserPin), session);
                // The order is closed first, so there is a purchase, a gift purchase and a change
                // of points to undo.
                env.Host.Close(8);
                var orderNum = $"8 / {order.Id}";

                env.Host.Storn(8);

                var deleted = env.Received("api/v2/gifts/purchases/delete").Single();
                Assert.Equal(orderNum, deleted["order_num"]);
                Assert.Empty(env.Server.Loyalty.GiftPurchases);
                var returned = env.Received("api/v2/purchases/returns/create").Single();
                Assert.Equal(orderNum, returned["order_num"]);
                // There are two return lines, Pizza and Lemonade, though the order also holds the
                // gift line.
                Assert.Equal(2, JObject.Parse(returned["return_cart"]).Count);
                // The guest's points are back at the 500 held before the close.
                Assert.Equal(500, (int)env.Server.Loyalty.FindUser(TestEnvironment.GuestPhone)["points"]);
                // Two purchases/new requests arrive under the same order number: one from the
                // close and one after the storno.
                Assert.Equal(new[] { orderNum, orderNum }, env.Received("api/v2/purchases/new").Select(q => q["order_num"]));
            }
        }
    }
}
