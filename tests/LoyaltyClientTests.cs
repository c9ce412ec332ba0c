using System.Collections.Generic;
using System.Linq;
using Clients;
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Enums;
using Newtonsoft.Json.Linq;
using Ninject;
using Xunit;

namespace Tests
{
    public class LoyaltyClientTests
    {
        /// <summary>
        /// Resolves the client afresh from the static kernel on each call.
        /// </summary>
        private static T Client<T>() => ClientsDIController.Kernel.Get<T>();

        /// <summary>
        /// Identifies a guest by phone number, the key most calls below use.
        /// </summary>
        private static KeyValuePair<UserIdParam, object> Phone(string phone) => new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, phone);

        [Fact]
        public void GuestIsAddedByPhoneAndByCardFoundUpdatedAndMergedWithTheStoreToken()
        {
            using (var env = new TestEnvironment())
            {
                var users = Client<IUserClient>();

                Assert.Equal(ResponceStatus.ok, users.AddUser(new Dictionary<UserIdParam, object> { { UserIdParam.user_phone, "79005550001" } },
                    new Dictionary<AddUserParam, object> { { AddUserParam.first_name, "Олег" } }).Status);
                // A second add with the same phone is refused with an error status.
                Assert.Equal(ResponceStatus.error, users.AddUser(new Dictionary<UserIdParam, object> { { UserIdParam.user_phone, "79005550001" } }).Status);
                Assert.Equal("Олег", users.GetUserInfo(Phone("79005550001")).FirstName);
                Assert.Equal(ResponceStatus.ok, users.UpdateUser(Phone("79005550001"), new Dictionary<UpdateUserParam, object> { { UpdateUserParam.last_name, "Орлов" } }).Status);
                // A second guest, known only by a discount card, who is merged below into the
                // guest known by phone.
                Assert.Equal(ResponceStatus.ok, users.AddUser(new Dictionary<UserIdParam, object> { { UserIdParam.discount_card_no, "2000000002" } }).Status);

                var merged = users.MergeUsers(new KeyValuePair<MergeFromUserParam, object>(MergeFromUserParam.from_discount_card_no, "2000000002"),
                    new KeyValuePair<MergeToUserParam, object>(MergeToUserParam.to_phone, "79005550001"));

                Assert.Equal(ResponceStatus.ok, merged.Status);
                // The merged record keeps the last name from the update and takes over the card
                // number.
                var stored = env.Server.Loyalty.FindUser("79005550001");
                Assert.Equal("Орлов", (string)stored["last_name"]);
                Assert.Equal("2000000002", (string)stored["card"]);
                // An unknown card number gives an error status, not an exception.
                Assert.Equal(ResponceStatus.error, users.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.discount_card_no, "9999")).Status);
                var login = env.Received("api/v2/login").Single();
                Assert.Equal("77", login["store_department_id"]);
                // Every request except the login carries a token in its query, and all carry the
                // same one, so the token from the one login above is reused for every call.
                var tokens = env.Server.Requests.Where(r => r.Path != "api/v2/login").Select(r => r.Query["token"]).Distinct().ToList();
                Assert.Single(tokens);
                Assert.NotNull(tokens[0]);
            }
        }

        [Fact]
        public void PromocodesSmsCodesAndGiftsAreAnsweredByTheService()
        {
            using (var env = new TestEnvironment())
            {
                var promocodes = Client<IPromocodeClient>();
                Assert.True(promocodes.SearchPromocode("SALE10").Promocodes.Single().CanBeApplied);
                // A promocode that exists but has expired is found with CanBeApplied false, while
                // an unknown code gives an empty list.
                Assert.False(promocodes.SearchPromocode("EXPIRED").Promocodes.Single().CanBeApplied);
                Assert.Empty(promocodes.SearchPromocode("NOSUCH").Promocodes);

                var sms = Client<ISenderClient>();
                // The overload taking a bare phone returns the code itself, four digits long; the
                // overload taking an identifier pair is checked only by its status.
                Assert.Matches("^[0-9]{4}$", sms.SendSmsCode(TestEnvironment.GuestPhone).SmsCode);
                Assert.Equal(ResponceStatus.ok, sms.SendSmsCode(Phone(TestEnvironment.GuestPhone)).Status);
                // A phone the service does not know gives an error status.
                Assert.Equal(ResponceStatus.error, sms.SendSmsCode(Phone("70000000000")).Status);

                var gifts = Client<IGiftClient>();
                var set = gifts.SetGift(Phone(TestEnvironment.GuestPhone), new Dictionary<SetGiftParam, object> { { SetGiftParam.gift_id, "201" }, { SetGiftParam.order_num, "1 / x" } });
                Assert.Equal(ResponceStatus.ok, set.Status);
                Assert.Single(env.Server.Loyalty.GiftPurchases);
                Assert.Equal(ResponceStatus.ok, gifts.DeleteGift(new Dictionary<DeleteGiftParam, object> { { DeleteGiftParam.gift_id, "201" }, { DeleteGiftParam.order_num, "1 / x" } }).Status);
                Assert.Empty(env.Server.Loyalty.GiftPurchases);
            }
        }

        [Fact]
        public void UnreachableOrRefusingServiceGivesErrorResponses()
        {
            using (new TestEnvironment(config => config["PelnoLorServer"] = $"http://127.0.0.1:{TestEnvironment.FreePort()}/"))
            {
                Assert.Equal(ResponceStatus.error, Client<IUserClient>().GetUserInfo(Phone(TestEnvironment.GuestPhone)).Status);
                // The purchase client leaves a missing body as null (its callers check for it).
                var calc = Client<IPurchaseClient>().Calc(new Dictionary<CalcParam, object>());
                Assert.True(calc == null || calc.Status == ResponceStatus.error);
            }

            using (new TestEnvironment(config => config["PinCode"] = 1))
            {
                var refused = Client<IUserClient>().GetUserInfo(Phone(TestEnvironment.GuestPhone));
                Assert.Equal(ResponceStatus.error, refused.Status);
                Assert.Equal("Неверный токен", refused.Message);
            }
        }
    }
}
