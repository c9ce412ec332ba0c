// Stand-in for the loyalty service's API: every endpoint the plug-in's clients call, answered from
// the request and the state kept in memory (store login, users, SMS codes, promo codes,
// calculations, purchases, returns, gift purchases).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class LoyaltyService
    {
        private readonly JObject data;
        private readonly List<JObject> users;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Random random = new Random();

        public LoyaltyService(JObject data)
        {
            this.data = data;
            users = data["users"].Select(u => (JObject)u.DeepClone()).ToList();
        }

        /// <summary>Purchases by order number.</summary>
        public Dictionary<string, JObject> Purchases { get; } = new Dictionary<string, JObject>();

        /// <summary>Gift purchases: gift id, order number and user phone.</summary>
        public List<JObject> GiftPurchases { get; } = new List<JObject>();

        public JObject FindUser(string phone) => users.FirstOrDefault(u => (string)u["phone"] == phone);

        public JObject Handle(string path, NameValueCollection q)
        {
            try
            {
                if (path == "api/v2/login")
                {
                    return Login(q);
                }

                if (!tokens.Contains(q["token"] ?? "") || q["store_department_id"] != (string)data["store"]["id"])
                {
                    return Fail("Неверный токен");
                }

                switch (path)
                {
                    case "api/v2/users/add": return AddUser(q);
                    case "api/v2/users/info": return UserAnswer(User(q) ?? throw new LoyaltyException("Пользователь не найден"));
                    case "api/v2/users/update": return UpdateUser(q);
                    case "api/v2/users/merge": return MergeUsers(q);
                    case "api/v2/users/tags/list": return Ok(new JObject { ["events"] = UserOrFail(q)["tags"] ?? new JArray() });
                    case "api/v2/users/custom-vars/get": return Ok(new JObject { ["name"] = q["name"], ["value"] = UserOrFail(q)["vars"]?[q["name"] ?? ""] });
                    case "api/v2/users/attributes/get-values-by-user": return Ok(new JObject { ["result"] = Attributes(UserOrFail(q)) });
                    case "api/v2/marketing-actions/list": UserOrFail(q); return Ok(new JObject { ["marketing_actions"] = data["marketing_actions"] });
                    case "api/v2/marketing-actions/balance": return Ok(new JObject { ["marketing_actions_info"] = ActionsBalance(UserOrFail(q)) });
                    case "api/v2/users/sms-code": return SmsCode(UserOrFail(q) != null);
                    case "api/v2/sender/messages/send/sms-code": return SmsCode(!string.IsNullOrWhiteSpace(q["phone"]));
                    case "api/v2/promocodes/search": return Ok(new JObject { ["promocodes"] = new JArray(Promocodes(q["number"]).Select(PromocodeAnswer)) });
                    case "api/v2/promocodes/list-for-user": return Ok(new JObject { ["promocodes"] = new JArray(UserPromocodes(q).Select(PromocodeAnswer)) });
                    case "api/v2/promocodes/info": return Ok(new JObject { ["numbers"] = new JArray(Promocodes(q["number"]).Select(PromocodeAnswer)) });
                    case "api/v2/marketing-actions/calc": return Calc(q);
                    case "api/v2/purchases/new": return CreatePurchase(q);
                    case "api/v2/purchases/get": return PurchaseAnswer(PurchaseOrFail(q));
                    case "api/v2/purchases/confirm": return Confirm(PurchaseOrFail(q));
                    case "api/v2/purchases/edit": return EditPurchase(PurchaseOrFail(q), q);
                    case "api/v1/purchases/delete": return DeletePurchase(PurchaseOrFail(q));
                    case "api/v2/purchases/returns/create": return ReturnPurchase(PurchaseOrFail(q), JObject.Parse(q["return_cart"] ?? "{}"));
                    case "api/v1/gifts/list": return Ok(new JObject { ["gifts"] = data["gifts"] });
                    case "api/v2/gifts/purchases/new": return SetGift(q);
                    case "api/v2/gifts/purchases/delete": return DeleteGift(q);
                    default: return Fail("Неизвестный метод " + path);
                }
            }
            catch (LoyaltyException e)
            {
                return Fail(e.Message);
            }
        }

        private JObject Login(NameValueCollection q)
        {
            var store = data["store"];
            if (q["store_department_key"] != (string)store["key"] || q["store_department_id"] != (string)store["id"] || q["pin_code"] != (string)store["pin"])
            {
                return Fail("Неверные данные магазина");
            }

            var token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            return Ok(new JObject { ["token"] = token });
        }

        private JObject User(NameValueCollection q)
        {
            if (q["user_phone"] != null) return FindUser(q["user_phone"]);
            if (q["discount_card_no"] != null) return users.FirstOrDefault(u => (string)u["card"] == q["discount_card_no"]);
            if (q["origin_user_id"] != null) return users.FirstOrDefault(u => (string)u["origin_user_id"] == q["origin_user_id"]);
            return null;
        }

        private JObject UserOrFail(NameValueCollection q) => User(q) ?? throw new LoyaltyException("Пользователь не найден");

        private JObject AddUser(NameValueCollection q)
        {
            if (q["user_phone"] == null && q["discount_card_no"] == null && q["origin_user_id"] == null)
            {
                throw new LoyaltyException("Не указан идентификатор пользователя");
            }

            if ((q["user_phone"] != null && FindUser(q["user_phone"]) != null)
                || (q["discount_card_no"] != null && users.Any(u => (string)u["card"] == q["discount_card_no"]))
                || (q["origin_user_id"] != null && users.Any(u => (string)u["origin_user_id"] == q["origin_user_id"])))
            {
                throw new LoyaltyException("Пользователь уже существует");
            }

            var user = new JObject
            {
                ["id"] = (users.Count + 1).ToString(),
                ["phone"] = q["user_phone"],
                ["card"] = q["discount_card_no"],
                ["origin_user_id"] = q["origin_user_id"],
                ["points"] = 0
            };
            SetNames(user, q);
            users.Add(user);
            return UserAnswer(user);
        }

        private JObject UpdateUser(NameValueCollection q)
        {
            var user = UserOrFail(q);
            SetNames(user, q);
            if (q["new_phone"] != null) user["phone"] = q["new_phone"];
            return UserAnswer(user);
        }

        private static void SetNames(JObject user, NameValueCollection q)
        {
            foreach (var name in new[] { "first_name", "last_name", "middle_name", "birth_date", "sex" })
            {
                if (q[name] != null) user[name] = q[name];
            }
        }

        /// <summary>The card user's card and points move to the phone user, and the card user goes.</summary>
        private JObject MergeUsers(NameValueCollection q)
        {
            var from = (q["from_phone"] != null ? FindUser(q["from_phone"])
                : q["from_discount_card_no"] != null ? users.FirstOrDefault(u => (string)u["card"] == q["from_discount_card_no"])
                : users.FirstOrDefault(u => (string)u["origin_user_id"] == q["from_oid"])) ?? throw new LoyaltyException("Пользователь-источник не найден");
            var to = (q["to_phone"] != null ? FindUser(q["to_phone"])
                : users.FirstOrDefault(u => (string)u["origin_user_id"] == q["to_oid"])) ?? throw new LoyaltyException("Пользователь-получатель не найден");
            if (from == to)
            {
                throw new LoyaltyException("Нельзя объединить пользователя с самим собой");
            }

            to["card"] = from["card"] ?? to["card"];
            to["points"] = (int)to["points"] + (int)from["points"];
            users.Remove(from);
            return UserAnswer(to);
        }

        private static JObject UserAnswer(JObject user)
        {
            var points = (int)user["points"];
            return Ok(new JObject
            {
                ["id"] = user["id"] ?? user["phone"],
                ["phone"] = user["phone"],
                ["origin_user_id"] = user["origin_user_id"],
                ["first_name"] = user["first_name"],
                ["last_name"] = user["last_name"],
                ["middle_name"] = user["middle_name"],
                ["birth_date"] = user["birth_date"],
                ["points"] = new JObject { ["confirmed"] = points, ["total"] = points, ["unconfirmed"] = 0, ["spent"] = 0, ["spent_extra"] = 0 },
                ["history"] = new JArray()
            });
        }

        private JObject SmsCode(bool known)
        {
            if (!known) throw new LoyaltyException("Не указан телефон");
            lock (random) return Ok(new JObject { ["sms_code"] = random.Next(1000, 10000).ToString() });
        }

        private IEnumerable<JToken> Promocodes(string numbers) =>
            ParseList(numbers).Select(n => data["promocodes"].FirstOrDefault(p => (string)p["number"] == n)).Where(p => p != null);

        /// <summary>The user's own promo codes; with a number, only those of them it names.</summary>
        private IEnumerable<JToken> UserPromocodes(NameValueCollection q)
        {
            var own = UserOrFail(q)["promocodes"]?.Select(n => (string)n).ToList() ?? new List<string>();
            var numbers = q["number"] == null ? own : ParseList(q["number"]).Where(own.Contains).ToList();
            return data["promocodes"].Where(p => numbers.Contains((string)p["number"]));
        }

        /// <summary>Each of the user's attribute values as {"value": ...}, listed under its name.</summary>
        private static JObject Attributes(JObject user) => new JObject(((JObject)user["attributes"] ?? new JObject()).Properties()
            .Select(a => new JProperty(a.Name, new JArray(a.Value.Select(v => new JObject { ["value"] = v })))));

        /// <summary>The marketing actions the user has a balance in, with what remains of it.</summary>
        private JArray ActionsBalance(JObject user) => new JArray(((JObject)user["actions_balance"] ?? new JObject()).Properties()
            .Select(b => new JObject { ["id"] = b.Name, ["name"] = data["marketing_actions"].FirstOrDefault(a => (string)a["id"] == b.Name)?["name"], ["remaining_count"] = b.Value }));

        private static JObject PromocodeAnswer(JToken promocode) => new JObject
        {
            ["number"] = promocode["number"],
            ["can_be_applied"] = promocode["can_be_applied"],
            ["is_expired"] = !(bool)promocode["can_be_applied"]
        };

        /// <summary>A list sent as JSON (["A","B"]) or as text separated by commas.</summary>
        private static IEnumerable<string> ParseList(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return Enumerable.Empty<string>();
            var items = value.TrimStart().StartsWith("[") ? JArray.Parse(value).Select(v => (string)v) : value.Split(',');
            return items.Select(i => i?.Trim()).Where(i => !string.IsNullOrEmpty(i));
        }

        /// <summary>
        /// Prices the cart: each applicable promo code's discount lowers every position's price, the
        /// user earns points_rate of the new prices, gift promo codes offer their gifts.
        /// </summary>
        private JObject Calculate(NameValueCollection q, JObject user)
        {
            var cart = Cart(q);
            var promocodes = Promocodes(q["promocodes"]).Where(p => (bool)p["can_be_applied"]).ToList();
            var percent = promocodes.Sum(p => (decimal?)p["discount_percent"] ?? 0m);
            var rate = (decimal)data["points_rate"];
            var positions = new JArray();
            var num = 0;
            foreach (var position in cart)
            {
                var price = (decimal)position.Value["price"];
                var newPrice = Math.Round(price * (1 - percent / 100m), 2);
                positions.Add(new JObject
                {
                    ["num"] = ++num,
                    ["position_id"] = position.Key,
                    ["product"] = new JObject { ["sku"] = position.Value["sku"] },
                    ["quantity"] = position.Value["quantity"],
                    ["price"] = price,
                    ["new_price"] = newPrice,
                    ["points"] = Math.Floor(newPrice * rate),
                    ["discount_points_max"] = newPrice
                });
            }

            var totalPrice = positions.Sum(p => (decimal)p["new_price"]);
            var totalPoints = (int)positions.Sum(p => (decimal)p["points"]);
            var applied = promocodes.Where(p => (decimal?)p["discount_percent"] > 0)
                .Select(p => new JObject { ["id"] = p["number"], ["name"] = $"Промокод {p["number"]}: скидка {p["discount_percent"]}%" }).ToList();
            var possible = promocodes.Where(p => p["gift_skus"] != null).Select(p => new JObject
            {
                ["id"] = p["number"],
                ["name"] = $"Промокод {p["number"]}: подарок",
                ["rewards"] = new JArray(new JObject { ["type"] = "free", ["gift_price"] = p["gift_price"], ["skus"] = p["gift_skus"] })
            }).ToList();
            var textBlocks = applied.Concat(possible).Select(a => new JObject { ["marketing_action"] = a, ["value"] = (string)a["name"] }).ToList();
            if (totalPoints > 0)
            {
                textBlocks.Add(new JObject { ["value"] = $"Будет начислено баллов: {totalPoints}" });
            }

            return Ok(new JObject
            {
                ["marketing_actions_applied"] = new JArray(applied),
                ["possible_marketing_actions"] = new JArray(possible),
                ["recommendations"] = new JArray(),
                ["cart"] = new JObject
                {
                    ["id"] = Guid.NewGuid().ToString("N"),
                    ["positions_count"] = positions.Count,
                    ["positions"] = positions,
                    ["total_price"] = totalPrice,
                    ["total_points"] = totalPoints,
                    ["text_blocks"] = new JArray(textBlocks),
                    ["total_discount_points_max"] = (int)totalPrice,
                    ["total_discount_points_max_for_user"] = Math.Min((int)totalPrice, (int?)user?["points"] ?? 0)
                }
            });
        }

        private JObject Calc(NameValueCollection q)
        {
            var user = q["user_phone"] != null ? UserOrFail(q) : null;
            return Calculate(q, user);
        }

        /// <summary>The cart sent as JSON, or the partner's cart named by cart_id.</summary>
        private List<KeyValuePair<string, JToken>> Cart(NameValueCollection q)
        {
            if (q["cart_id"] != null)
            {
                var order = data["partner"]["orders"].FirstOrDefault(o => (string)o["id"] == q["cart_id"]) ?? throw new LoyaltyException("Корзина не найдена");
                return order["cart"].Select((p, i) => new KeyValuePair<string, JToken>((i + 1).ToString(), p)).ToList();
            }

            if (string.IsNullOrWhiteSpace(q["cart"])) throw new LoyaltyException("Не указана корзина");
            return JObject.Parse(q["cart"]).Properties().Select(p => new KeyValuePair<string, JToken>(p.Name, p.Value)).ToList();
        }

        private JObject CreatePurchase(NameValueCollection q)
        {
            var orderNum = q["order_num"] ?? throw new LoyaltyException("Не указан номер покупки");
            if (Purchases.ContainsKey(orderNum)) throw new LoyaltyException($"Покупка {orderNum} уже существует");
            var user = q["user_phone"] != null ? UserOrFail(q) : null;
            var writeoff = decimal.Parse(q["discount_points_writeoff"] ?? "0", CultureInfo.InvariantCulture);
            var calc = Calculate(q, user);
            var earned = (int)calc["cart"]["total_points"];
            WriteOff(user, writeoff);
            if (user != null) user["points"] = (int)user["points"] + earned;
            var purchase = new JObject
            {
                ["id"] = (Purchases.Count + 1).ToString(),
                ["order_num"] = orderNum,
                ["user_phone"] = user?["phone"],
                ["cart_id"] = q["cart_id"],
                ["positions"] = calc["cart"]["positions"],
                ["price"] = calc["cart"]["total_price"],
                ["earned"] = user != null ? earned : 0,
                ["writeoff"] = writeoff,
                ["promocodes"] = q["promocodes"],
                ["attrs"] = q["attrs"],
                ["is_completed"] = q["force_complete"] == "1"
            };
            Purchases[orderNum] = purchase;
            return PurchaseAnswer(purchase);
        }

        /// <summary>Takes the points from the user, refusing more than the user has (any at all without a user).</summary>
        private static void WriteOff(JObject user, decimal points)
        {
            if (points > ((int?)user?["points"] ?? 0)) throw new LoyaltyException("Недостаточно баллов для списания");
            if (user != null) user["points"] = (int)user["points"] - (int)points;
        }

        /// <summary>The guest of a purchase, or null for an anonymous one.</summary>
        private JObject PurchaseUser(JObject purchase) =>
            purchase["user_phone"]?.Type == JTokenType.String ? FindUser((string)purchase["user_phone"]) : null;

        private JObject PurchaseOrFail(NameValueCollection q) =>
            Purchases.TryGetValue(q["order_num"] ?? "", out var purchase) ? purchase : throw new LoyaltyException("Покупка не найдена");

        private static JObject PurchaseAnswer(JObject purchase) => Ok(new JObject
        {
            ["purchase"] = new JObject
            {
                ["id"] = purchase["id"],
                ["order_num"] = purchase["order_num"],
                ["user_id"] = purchase["user_phone"],
                ["price"] = purchase["price"],
                ["points_delta"] = (decimal)purchase["earned"] - (decimal)purchase["writeoff"],
                ["is_completed"] = purchase["is_completed"]
            },
            ["cart"] = new JObject { ["cart"] = new JObject { ["positions"] = purchase["positions"], ["total_price"] = purchase["price"] } }
        });

        private static JObject Confirm(JObject purchase)
        {
            purchase["is_completed"] = true;
            return PurchaseAnswer(purchase);
        }

        private JObject EditPurchase(JObject purchase, NameValueCollection q)
        {
            foreach (var name in new[] { "promocodes", "attrs" })
            {
                if (q[name] != null) purchase[name] = q[name];
            }

            if (q["discount_points_writeoff"] != null)
            {
                var writeoff = decimal.Parse(q["discount_points_writeoff"], CultureInfo.InvariantCulture);
                WriteOff(PurchaseUser(purchase), writeoff - (decimal)purchase["writeoff"]);
                purchase["writeoff"] = writeoff;
            }

            if (q["cart"] != null || q["cart_id"] != null)
            {
                var calc = Calculate(q, null);
                purchase["positions"] = calc["cart"]["positions"];
                purchase["price"] = calc["cart"]["total_price"];
            }

            return PurchaseAnswer(purchase);
        }

        private JObject DeletePurchase(JObject purchase)
        {
            Purchases.Remove((string)purchase["order_num"]);
            return Ok(new JObject { ["id"] = purchase["id"], ["order_num"] = purchase["order_num"] });
        }

        /// <summary>
        /// Returned positions take back their share of the points earned and give back their share
        /// of the points written off.
        /// </summary>
        private JObject ReturnPurchase(JObject purchase, JObject returnCart)
        {
            var total = (decimal)purchase["price"];
            decimal returned = 0;
            foreach (var item in returnCart.Properties())
            {
                var position = purchase["positions"].FirstOrDefault(p => (string)p["position_id"] == item.Name) ?? throw new LoyaltyException($"Позиция {item.Name} не найдена в покупке");
                var quantity = Math.Min((decimal)item.Value["quantity"], (decimal)position["quantity"] - ((decimal?)position["returned"] ?? 0));
                position["returned"] = ((decimal?)position["returned"] ?? 0) + quantity;
                returned += (decimal)position["new_price"] * quantity / (decimal)position["quantity"];
            }

            var share = total > 0 ? returned / total : 0;
            var user = PurchaseUser(purchase);
            if (user != null)
            {
                user["points"] = (int)user["points"] - (int)Math.Round((decimal)purchase["earned"] * share) + (int)Math.Round((decimal)purchase["writeoff"] * share);
            }

            purchase["returned"] = ((decimal?)purchase["returned"] ?? 0) + returned;
            return PurchaseAnswer(purchase);
        }

        private JObject SetGift(NameValueCollection q)
        {
            var user = UserOrFail(q);
            var gift = new JObject { ["gift_id"] = q["gift_id"] ?? q["sku"], ["order_num"] = q["order_num"], ["user_phone"] = user["phone"] };
            if (gift["gift_id"].Type == JTokenType.Null) throw new LoyaltyException("Не указан подарок");
            var id = ((string)gift["gift_id"]).Trim('"');
            if (!data["gifts"].Any(g => id == (string)g["id"] || id == (string)g["sku"])) throw new LoyaltyException("Подарок не найден");
            GiftPurchases.Add(gift);
            return Ok(new JObject { ["gift_id"] = gift["gift_id"], ["order_num"] = gift["order_num"], ["user"] = new JObject { ["id"] = user["id"], ["Phone"] = user["phone"] } });
        }

        private JObject DeleteGift(NameValueCollection q)
        {
            var gift = GiftPurchases.FirstOrDefault(g => (string)g["gift_id"] == (q["gift_id"] ?? q["sku"]) && (q["order_num"] == null || (string)g["order_num"] == q["order_num"]))
                       ?? throw new LoyaltyException("Подарок не найден");
            GiftPurchases.Remove(gift);
            return Ok(new JObject());
        }

        private static JObject Ok(JObject answer)
        {
            answer["status"] = "ok";
            return answer;
        }

        private static JObject Fail(string message) => new JObject { ["status"] = "error", ["message"] = message };

        private sealed class LoyaltyException : Exception
        {
            public LoyaltyException(string message) : base(message) { }
        }
    }
}
