namespace Clients.PelnoLorClients.Models
{
    using Enums;
    using Newtonsoft.Json;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The token is read from the same object as Status. Check Status before using Token, because a
    /// failed reply may leave it null.
    /// </summary>
    public class AuthenticationResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Токен авторизации, устанавливается заголовком к нужным запросам.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }
    }

    /// <summary>
    /// Base for every service reply. Status and Message come from the same JSON object as the
    /// derived type's fields, so subclasses must not reuse the "status" or "message" keys.
    /// </summary>
    public class BasePelnoLorResponce
    {
        /// <summary>
        /// Статус ответа от PelnoLor. Код возврата.
        /// </summary>
        [JsonProperty("status")]
        public ResponceStatus Status { get; set; }

        /// <summary>
        /// Сообщение от PelnoLor, дополняющее Status.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Same shape as PurchaseCart plus the Status and Message fields. The action lists are filled
    /// only when the reply includes the cart. Otherwise they stay null, not empty.
    /// </summary>
    public class CalcResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Возвращается вместе с object.cart.
        /// Информация о примененных маркетинговых действиях на акции/скидки.
        /// </summary>
        [JsonProperty("marketing_actions_applied")]
        public ReadOnlyCollection<MarketingAction> MarketingActionsApplied { get; set; }

        /// <summary>
        /// Возвращается вместе с object.cart.
        /// Информация о всех доступных маркетинговых действий.
        /// </summary>
        [JsonProperty("possible_marketing_actions")]
        public ReadOnlyCollection<MarketingAction> PossibleMarketingActions { get; set; }

        /// <summary>
        /// Информация о корзине.
        /// </summary>
        [JsonProperty("cart")]
        public PurchaseCartOptions Cart { get; set; }

        /// <summary>
        /// Массив промо-кодов и других рекомендаций.
        /// </summary>
        [JsonProperty("recommendations")]
        public ReadOnlyCollection<string> Recommendations { get; set; }
    }

    public class DeletedPurchaseResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Системный идентификатор удаленного чека из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Номер заказа.
        /// </summary>
        [JsonProperty("order_num")]
        public string OrderNum { get; set; }
    }

    /// <summary>
    /// Carries only the base Status and Message.
    /// </summary>
    public class DeleteGiftResponce : BasePelnoLorResponce
    {

    }

    /// <summary>
    /// Points spent on top of the cash or card payment. Null means the key was absent, which is
    /// different from 0.
    /// </summary>
    public class ExtraPoints
    {
        /// <summary>
        /// Количество баллов, потраченных в дополнение к добросовестной оплате наличными и/или по карте.
        /// </summary>
        [JsonProperty("points_delta")]
        public decimal? PointsDelta { get; set; }
    }

    /// <summary>
    /// Gift from the catalogue. Points is a required decimal cost and reads 0 when the key is
    /// absent.
    /// </summary>
    public class Gift
    {
        /// <summary>
        /// Системный идентификатор подарка из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Артикул продукта — идентификатор подарка из вашей бизнес-системы.
        /// </summary>
        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Дата и время последнего изменения параметров подарка.
        /// </summary>
        [JsonProperty("update_date")]
        public DateTimeOffset UpdateDate { get; set; }

        /// <summary>
        /// Наименование подарка.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Количество баллов, которое необходимо потратить для получения подарка.
        /// </summary>
        [JsonProperty("points")]
        public decimal Points { get; set; }

        /// <summary>
        /// Описание подарка. Строка, ограниченная 200 символами.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Gifts may be null when the reply has no "gifts" key.
    /// </summary>
    public class GiftListResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Массив доступных подарков.
        /// </summary>
        [JsonProperty("gifts")]
        public ReadOnlyCollection<Gift> Gifts { get; set; }
    }

    /// <summary>
    /// Guest attached to a gift. The key is declared as "Phone"; Newtonsoft still reads "phone"
    /// because it matches names case-insensitively when deserializing.
    /// </summary>
    public class GiftUser
    {
        /// <summary>
        /// Системный идентификатор пользователя из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Мобильный номер пользователя.
        /// </summary>
        [JsonProperty("Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Идентификатор пользователя из вашей бизнес-системы (не обязательный параметр).
        /// </summary>
        [JsonProperty("origin_user_id")]
        public string OriginUserId { get; set; }
    }

    /// <summary>
    /// Promotion as returned in calc, purchase and promo code replies. Status is a plain int: 1
    /// means active now and 2 means not yet active. The remaining limits are nullable, so a missing
    /// limit reads as null rather than 0.
    /// </summary>
    public class MarketingAction
    {
        /// <summary>
        /// Системный идентификатор маркетингового действия из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Статус, в котором находится маркетинговое действие.
        /// 1 — акция действует (может быть применена к текущему обороту),
        /// 2 — акция не действует (но может быть применена, когда будет действовать).
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Описание акции для клиента. Строка с переносом строки (“\r\n”) в виде массива строк.
        /// </summary>
        [JsonProperty("client_msg")]
        public string ClientMsg { get; set; }

        /// <summary>
        /// Описание акции для кассира.
        /// </summary>
        [JsonProperty("service_msg")]
        public string ServiceMsg { get; set; }

        /// <summary>
        /// Информация о доступных подарках, которые клиенту можно выбрать в рамках акции.
        /// </summary>
        [JsonProperty("rewards")]
        public ReadOnlyCollection<Reward> Rewards { get; set; }

        /// <summary>
        /// Пользовательские атрибуты акции (позволяют гибко настраивать её показ, условия проведения и другие пожелания).
        /// </summary>
        [JsonProperty("attributes")]
        public ReadOnlyDictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// Наименование акции на сайте PelnoLor.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Дата и время конца действия акции. Для акций, срок которых ничем не ограничен, возвращает '9999-12-31 23:59:59'.
        /// </summary>
        [JsonProperty("till_date")]
        public DateTimeOffset TillDate { get; set; }

        /// <summary>
        /// Сколько раз ещё можно использовать акцию.
        /// </summary>
        [JsonProperty("remaining_count")]
        public decimal? RemainingCount { get; set; }

        /// <summary>
        /// Количество товара/подарка, которое можно ещё заказать всеми пользователями.
        /// </summary>
        [JsonProperty("remaining_quantity")]
        public decimal? RemainingQuantity { get; set; }

        /// <summary>
        /// Уменьшение цены, которое можно применить всеми пользователями в рамках акции.
        /// </summary>
        [JsonProperty("remaining_discount")]
        public decimal? RemainingDiscount { get; set; }

        /// <summary>
        /// Системный идентификатор акции из PelnoLor.
        /// </summary>
        [JsonProperty("alias")]
        public string Alias { get; set; }
    }

    /// <summary>
    /// Gift line in an order. ProductId is a Guid, so a value that is not a GUID string fails
    /// deserialization instead of binding.
    /// </summary>
    public class OrderGift
    {
        /// <summary>
        /// Цена подарка (если is_given == false и его получение платное).
        /// </summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Идентификатор подарка в системе PelnoLor.
        /// </summary>
        [JsonProperty("product_id")]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Признак бесплатности подарка (вычисляется автоматически). 
        /// </summary>
        [JsonProperty("is_given")]
        public bool IsGiven { get; set; }
    }

    public class PositionCategory
    {
        /// <summary>
        /// Универсальный идентификатор категории товара.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Пользовательский идентификатор.
        /// </summary>
        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Название товара.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class PositionProduct
    {
        /// <summary>
        /// Универсальный идентификатор товара.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Пользовательский идентификатор.
        /// </summary>
        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Название товара.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Promo code entry. The usage counters and flags are non-nullable, so when the matching "with"
    /// option was not requested they read as 0 or false, not as unknown.
    /// </summary>
    public class Promocode
    {
        /// <summary>
        /// Флаг означает, что данный промо-код ещё «живой» — время его не вышло и с использованием при текущем заказе не все потреблено.
        /// </summary>
        [JsonProperty("can_be_applied")]
        public bool? CanBeApplied { get; set; }

        /// <summary>
        /// Строковый идентификатор промо-кода.
        /// </summary>
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Только для операций списания для идентификации операции на стороне вашей бизнес-системы.
        /// </summary>
        [JsonProperty("order_num")]
        public string OrderNum { get; set; }

        /// <summary>
        /// Доступные маркетинговые действия, которые привязаны к промо-коду.
        /// Возвращается, только если параметры params.with = marketing_actions и params.operation_type = apply/reissue/null.
        /// </summary>
        [JsonProperty("possible_marketing_action")]
        public ReadOnlyCollection<MarketingAction> PossibleMarketingAction { get; set; }

        /// <summary>
        /// Примененные маркетинговые действия, которые привязаны к промо-коду.
        /// Возвращается, только если параметры params.with = marketing_actions и params.operation_type = cancel_receipt/cancel_save.
        /// </summary>
        [JsonProperty("marketing_action")]
        public ReadOnlyCollection<MarketingAction> MarketingAction { get; set; }

        /// <summary>
        /// Информация о группе промо-кодов, если промо-код входит в состав какой-либо группы.
        /// </summary>
        [JsonProperty("group")]
        public Group Group { get; set; }

        /// <summary>
        /// Возвращается, только если параметры params.with = usage_info.
        /// Показывает количество начислений по промо-коду.
        /// </summary>
        [JsonProperty("receipted_count")]
        public int ReceiptedCount { get; set; }

        /// <summary>
        /// Возвращается, только если параметры params.with = usage_info.
        /// Показывает количество применений по промо-коду.
        /// </summary>
        [JsonProperty("applied_count")]
        public int AppliedCount { get; set; }

        /// <summary>
        /// Флаг “Пригласительный промо-код” — можно отличить от промо-кода, созданного на кассе.
        /// Если flag is referral == true, то это пригласительный промо-код).
        /// </summary>
        [JsonProperty("is_referral")]
        public bool IsReferral { get; set; }

        /// <summary>
        /// Дополнительный атрибут Опубликовать, в общем случае, сигнализирующий о том,
        /// что данный промо-код нельзя использовать без предварительной выдачи пользователю.
        /// </summary>
        [JsonProperty("is_published")]
        public bool IsPublished { get; set; }
    }

    /// <summary>
    /// Promo code details from an info request. Here most flags are nullable, so an absent key
    /// stays null and is not read as false.
    /// </summary>
    public class PromocodeInfoNumber
    {
        /// <summary>
        /// Информация о группе, к которой привязан данный промокод.
        /// </summary>
        [JsonProperty("group")]
        public PromocodeInfoNumberGroup Group { get; set; }

        /// <summary>
        /// Количество попыток ввести промокод.
        /// </summary>
        [JsonProperty("applied_times")]
        public int? AppliedTimes { get; set; }

        /// <summary>
        /// Показывает, является ли указанный промокод общим или персональным. Если true, может использоваться любым пользователем.
        /// </summary>
        [JsonProperty("can_be_applied")]
        public bool? CanBeApplied { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft binds it by property name. Deserialization matches
        /// case-insensitively, so it reads the "number" key.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Показывает, является ли промокод пригласительным. Если true, это код для приглащения новых пользователей.
        /// </summary>
        [JsonProperty("is_referral")]
        public bool? IsReferral { get; set; }

        /// <summary>
        /// Показывает, истёк ли срок действия промокода. Если true, срок истёк.
        /// </summary>
        [JsonProperty("is_expired")]
        public bool? IsExpired { get; set; }

        /// <summary>
        /// Показывает, требует ли промокод выдачи, прежде чем применять его. Если true, для применения нужно отдельно начислить его пользователю и только после этого использовать.
        /// </summary>
        [JsonProperty("is_published")]
        public bool? IsPublished { get; set; }
    }

    /// <summary>
    /// Group of a promo code. IsEnabled is non-nullable and reads false when the key is missing.
    /// </summary>
    public class PromocodeInfoNumberGroup
    {
        /// <summary>
        /// Если true, применение происходит только единожды для любых бонусов со всех правил.
        /// </summary>
        [JsonProperty("apply_items_once")]
        public bool? IsApplyItemsOnce { get; set; }

        /// <summary>
        /// Показывает, включена ли группа. Если true, то да.
        /// </summary>
        [JsonProperty("enabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Id указанной группы.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Название группы.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Numbers holds one entry per requested code. It may be null when the key is absent.
    /// </summary>
    public class PromocodeInfoResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Информация с возвращаемыми свойствами промокода. 
        /// </summary>
        [JsonProperty("numbers")]
        public ReadOnlyCollection<PromocodeInfoNumber> Numbers { get; set; }
    }

    public class PromocodeResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Массив промо-кодов.
        /// </summary>
        [JsonProperty("promocodes")]
        public ReadOnlyCollection<Promocode> Promocodes { get; set; }
    }

    /// <summary>
    /// Cart block of a purchase reply. The two action lists come back only together with "cart".
    /// When they are absent they stay null, so callers must check for null before iterating.
    /// </summary>
    public class PurchaseCart
    {
        /// <summary>
        /// Возвращается вместе с object.cart.
        /// Информация о примененных маркетинговых действиях на акции/скидки.
        /// </summary>
        [JsonProperty("marketing_actions_applied")]
        public ReadOnlyCollection<MarketingAction> MarketingActionsApplied { get; set; }

        /// <summary>
        /// Возвращается вместе с object.cart.
        /// Информация о всех доступных маркетинговых действий.
        /// </summary>
        [JsonProperty("possible_marketing_actions")]
        public ReadOnlyCollection<MarketingAction> PossibleMarketingActions { get; set; }

        /// <summary>
        /// Информация о корзине.
        /// </summary>
        [JsonProperty("cart")]
        public PurchaseCartOptions Cart { get; set; }

        /// <summary>
        /// Массив промо-кодов и других рекомендаций по работе системы лояльности.
        /// </summary>
        [JsonProperty("recommendations")]
        public ReadOnlyCollection<string> Recommendations { get; set; }
    }

    /// <summary>
    /// Totals and contents of one basket. Positions has no JsonProperty, so it binds to the
    /// "positions" key by name, matched case-insensitively. Non-nullable numbers read as 0 when the
    /// key is absent, which cannot be told apart from a real zero.
    /// </summary>
    public class PurchaseCartOptions
    {
        /// <summary>
        /// Идентификатор текущей корзины.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Количество позиций всего в корзине.
        /// </summary>
        [JsonProperty("positions_count")]
        public int PositionsCount { get; set; }

        /// <summary>
        /// Дополнительно потраченные баллы.
        /// </summary>
        [JsonProperty("extra_points")]
        public ExtraPoints ExtraPoints { get; set; }

        /// <summary>
        /// Количество баллов покупки всего по чеку.
        /// </summary>
        [JsonProperty("total_points")]
        public int TotalPoints { get; set; }

        /// <summary>
        /// Массив маркетинговых действий с информационными текстами.
        /// </summary>
        [JsonProperty("text_blocks")]
        public ReadOnlyCollection<PurchaseCartTextBlock> TextBlocks { get; set; }

        /// <summary>
        /// Общая сумма покупки с учетом скидок.
        /// </summary>
        [JsonProperty("total_price")]
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Возможное колличество Максимального списания за покупку.
        /// </summary>
        [JsonProperty("total_discount_points_max_for_user")]
        public int TotalDiscountPointsMaxForUser { get; set; }

        /// <summary>
        /// Содержимое корзины.
        /// </summary>
        public ReadOnlyCollection<PurchaseCartPosition> Positions { get; set; }

        /// <summary>
        /// Максимальная сумма бонусов, которую можно списать в рамках акции.
        /// </summary>
        [JsonProperty("total_discount_points_max")]
        public int TotalDiscountPointsMax { get; set; }
    }

    /// <summary>
    /// One basket line as returned by the service. Here PositionsCount is a count of identical
    /// lines, while Quantity is a decimal so it can hold fractional amounts such as 0.5 of a
    /// weighed item.
    /// </summary>
    public class PurchaseCartPosition
    {
        /// <summary>
        /// Количество одинаковых позиций.
        /// </summary>
        [JsonProperty("positions_count")]
        public int PositionsCount { get; set; }

        /// <summary>
        /// Категория товара.
        /// </summary>
        [JsonProperty("category")]
        public PositionCategory Category { get; set; }

        /// <summary>
        /// Товар.
        /// </summary>
        [JsonProperty("product")]
        public PositionProduct Product { get; set; }

        /// <summary>
        /// Идентификатор сотрудника, зарегистрировавшего эту позицию.
        /// </summary>
        [JsonProperty("employee_id")]
        public string EmployeeId { get; set; }

        /// <summary>
        /// Максимальная скидка для позиции.
        /// </summary>
        [JsonProperty("discount_points_max")]
        public decimal DiscountPointsMax { get; set; }

        /// <summary>
        /// Цена позиции до применения скидок.
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }

        /// <summary>
        /// Цена позиции после применения скидок.
        /// </summary>
        [JsonProperty("new_price")]
        public decimal NewPrice { get; set; }

        /// <summary>
        /// Порядковый номер.
        /// </summary>
        [JsonProperty("num")]
        public int Num { get; set; }

        /// <summary>
        /// Суммарное количество позиций.
        /// </summary>
        [JsonProperty("quantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Процент начисления баллов.
        /// </summary>
        [JsonProperty("points_rate")]
        public decimal PointsRate { get; set; }

        /// <summary>
        /// Количество баллов к списанию на эту позицию.
        /// </summary>
        [JsonProperty("discount_points")]
        public decimal DiscountPoints { get; set; }

        /// <summary>
        /// Количество начисленных баллов за эту позицию.
        /// </summary>
        [JsonProperty("points")]
        public decimal Points { get; set; }
    }

    /// <summary>
    /// Text shown for one marketing action in the basket.
    /// </summary>
    public class PurchaseCartTextBlock
    {
        /// <summary>
        /// Маркетинговое действие.
        /// </summary>
        [JsonProperty("marketing_action")]
        public MarketingAction MarketingAction { get; set; }

        /// <summary>
        /// Текст.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Purchase header, used both in requests and replies. CompletedDate is nullable, so an open
    /// receipt can carry no closing date. PurchaseDate is required and defaults to
    /// DateTimeOffset.MinValue if not set.
    /// </summary>
    public class PurchaseOptions
    {
        /// <summary>
        /// Начислять ли бонусы при этом чеке (T/F). Для отложенных чеков false даёт возможность их отредактировать.
        /// </summary>
        [JsonProperty("is_completed")]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Системный идентификатор торговой точки из PelnoLor.
        /// </summary>
        [JsonProperty("store_department_id")]
        public string StoreDepartmentId { get; set; }

        /// <summary>
        /// Дата закрытия чека. Строка в формате ISO 8601.
        /// </summary>
        [JsonProperty("completed_date")]
        public DateTimeOffset? CompletedDate { get; set; }

        /// <summary>
        /// Укажите дополнительные атрибуты для чека. Передавать по следующему формату: attrs[имя_атрибута]=значение.
        /// </summary>
        [JsonProperty("attrs")]
        public PurchaseAttributes Attrs { get; set; }

        /// <summary>
        /// Номер чека из вашей бизнес-системы.
        /// </summary>
        [JsonProperty("order_num")]
        public string OrderNum { get; set; }

        /// <summary>
        /// Системный идентификатор чека из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Количество бонусных баллов списанных с данной корзины.
        /// </summary>
        [JsonProperty("points_delta")]
        public decimal PointsDelta { get; set; }

        /// <summary>
        /// Ссылка для просмотра корзины пользователем в PelnoLor для отображения на чеке.
        /// </summary>
        [JsonProperty("public_key")]
        public string PublicKey { get; set; }

        /// <summary>
        /// Идентификатор пользователя из PelnoLor.
        /// </summary>
        [JsonProperty("user_id")]
        public string UserId { get; set; }

        /// <summary>
        /// Дата открытия чека.
        /// </summary>
        [JsonProperty("purchase_date")]
        public DateTimeOffset PurchaseDate { get; set; }

        /// <summary>
        /// Номер кассира.
        /// </summary>
        [JsonProperty("clerk_pin")]
        public string ClerkPin { get; set; }

        /// <summary>
        /// Сумма чека до применения скидок.
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }
    }

    /// <summary>
    /// Cart is absent when params.total_only is set, and then stays null.
    /// </summary>
    public class PurchaseResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Информация о чеке.
        /// </summary>
        [JsonProperty("purchase")]
        public PurchaseOptions Purchase { get; set; }

        /// <summary>
        /// Информация о корзине.
        /// Возвращается, если не установлен параметр params.total_only.
        /// </summary>
        [JsonProperty("cart")]
        public PurchaseCart Cart { get; set; }
    }

    /// <summary>
    /// Basket line sent to the service. Id, ParentPositionNum and IsModifer are JsonIgnore and stay
    /// local. The parent link and the modifier flag travel only as their string forms.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Артикул продукта.
        /// </summary>
        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Цена товара без учета скидки.
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }

        /// <summary>
        /// Количество товаров.
        /// </summary>
        [JsonProperty("quantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Количество баллов, которые пользователь потратил для оплаты позиции. Разница между products.price и products.min_price.
        /// </summary>
        [JsonProperty("discount_points")]
        public decimal? DiscountPoints { get; set; }

        /// <summary>
        /// Цена позиции со всеми скидками, применёнными к акциям.
        /// Если min_price и price не совпадают, то пользователь заплатил меньше, чем цена без скидки.
        /// Разница между минимальной ценой и полной является discount_points, которые пользователь потратил для оплаты этой позиции.
        /// </summary>
        [JsonProperty("min_price", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? MinPrice { get; set; }

        /// <summary>
        /// Not serialized itself. Only its string form, ParentPositionNumStr, goes on the wire.
        /// </summary>
        [JsonIgnore]
        public int? ParentPositionNum { get; set; }

        /// <summary>
        /// Not serialized itself. Only its "1"/"0" form, IsModiferStr, goes on the wire. Null means
        /// the flag is not sent at all.
        /// </summary>
        [JsonIgnore]
        public bool? IsModifer { get; set; }

        /// <summary>
        /// Sends ParentPositionNum as text, for example 3 becomes "3". When ParentPositionNum is
        /// null, NullValueHandling.Ignore leaves "parent_position_num" out of the request instead
        /// of sending null.
        /// </summary>
        [JsonProperty("parent_position_num", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentPositionNumStr => ParentPositionNum?.ToString();

        /// <summary>
        /// Sent as a string flag: true gives "1", false gives "0", and null gives null, so the key
        /// is left out of the JSON. Setting the flag only through IsModifer keeps the two in step.
        /// </summary>
        [JsonProperty("is_modifer", NullValueHandling = NullValueHandling.Ignore)]
        public string IsModiferStr => IsModifer == true ? "1" : IsModifer.HasValue ? "0" : null;

        /// <summary>
        /// Внутренний идентификатор позиции в корзине.
        /// </summary>
        [JsonIgnore]
        public int Id { get; set; }
    }

    /// <summary>
    /// Returned quantity is a double here, unlike the decimal quantities elsewhere. It must not
    /// exceed the quantity on the receipt.
    /// </summary>
    public class ReturnPosition
    {
        /// <summary>
        /// Количество возвращаемой позиции (количество возвращаемой позиции не может превышать количество, указанное в чеке).
        /// </summary>
        [JsonProperty("quantity")]
        public double Quantity { get; set; }

        /// <summary>
        /// Причина возврата.
        /// </summary>
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    /// <summary>
    /// Gift choice inside a marketing action. Type holds the service's string, such as "free" or
    /// "paid_by_points". Skus are Guids, so SKU values that are not GUIDs cannot be read.
    /// </summary>
    public class Reward
    {
        /// <summary>
        /// Тип подарка. Подарки либо выдаются бесплатно (free), либо платные, при получении за которые с клиента нужно внести плату — за них пользователь может заплатить баллами (paid_by_points).
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Цена подарка (актуально для платных, парных бонусов).
        /// Чтобы получить подарок, клиент должен передать перед закрытием чека дополнительную позицию.
        /// </summary>
        [JsonProperty("gift_price")]
        public decimal GiftPrice { get; set; }

        /// <summary>
        /// Перечень SKU товаров, которые можно выбрать как подарок.
        /// </summary>
        [JsonProperty("skus")]
        public ReadOnlyCollection<Guid> Skus { get; set; }
    }

    /// <summary>
    /// A request kept by path, parameters and RestSharp HTTP method so it can be rebuilt later. It
    /// has no JSON attributes, so serialization uses the property names as they are.
    /// </summary>
    public class SavedRequest
    {
        public string Path { get; set; }
        /// <summary>
        /// Parameter values are typed as object, so any value the serializer can handle may be
        /// stored here.
        /// </summary>
        public ReadOnlyDictionary<string, object> Params { get; set; }
        public Method Method { get; set; }
    }

    /// <summary>
    /// Reply to assigning a gift. Optional fields stay null when absent, but PointsDelta reads 0,
    /// which also covers a free gift.
    /// </summary>
    public class SetGiftResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Cодержит идентификатор (артикул) подарка из вашей бизнес-системы.
        /// </summary>
        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// Строковый идентификатор промо-кода. Не обязательный. 
        /// </summary>
        [JsonProperty("promocode_number")]
        public string PromocodeNumber { get; set; }

        /// <summary>
        /// Системный идентификатор подарка из PelnoLor.
        /// </summary>
        [JsonProperty("gift_id")]
        public string GiftId { get; set; }

        /// <summary>
        /// Номер промо-кода. Не обязательный.
        /// </summary>
        [JsonProperty("coupon_number")]
        public string CouponNumber { get; set; }

        /// <summary>
        /// Системный номер заказа из бизнес-системы Ресто.
        /// </summary>
        [JsonProperty("order_num")]
        public string OrderNum { get; set; }

        /// <summary>
        /// Коментарий. Не обязательный.
        /// </summary>
        [JsonProperty("notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Количество списанных баллов (если подарок не бесплатный). Не обязательный.
        /// </summary>
        [JsonProperty("points_delta")]
        public decimal PointsDelta { get; set; }

        /// <summary>
        /// Информация о пользователе, для которого был указан подарок. Не обязательный.
        /// </summary>
        [JsonProperty("user")]
        public GiftUser User { get; set; }
    }

    /// <summary>
    /// Code that is sent to the guest by SMS and attached to registration.
    /// </summary>
    public class SmsCodeResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// SMS код, который будет приложен к регистрации (код придет пользователю по СМС).
        /// </summary>
        [JsonProperty("sms_code")]
        public string SmsCode { get; set; }
    }

    /// <summary>
    /// Actions come from the "marketing_actions_info" key.
    /// </summary>
    public class ActionsBalanceResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Информация о примененных маркетинговых действиях.
        /// </summary>
        [JsonProperty("marketing_actions_info")]
        public ReadOnlyCollection<MarketingAction> MarketingActionInfo { get; set; }
    }

    public class UserAttribute
    {
        /// <summary>
        /// Значение переменной
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Attribute values keyed by name. Each name maps to a list, so one name can carry several
    /// values.
    /// </summary>
    public class UserAttributesResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Информация о переменных в формате JSON.
        /// </summary>
        [JsonProperty("result")]
        public Dictionary<string, List<UserAttribute>> Result { get; set; }
    }

    /// <summary>
    /// Guest data from check-in. TotalPoints is an int balance and reads 0 when the key is absent.
    /// </summary>
    public class UserCheckinData
    {
        /// <summary>
        /// Мобильный номер пользователя в PelnoLor-системе.
        /// </summary>
        [JsonProperty("user_phone")]
        public string UserPhone { get; set; }

        /// <summary>
        /// Идентификатор пользователя из бизнес-системы.
        /// </summary>
        [JsonProperty("origin_user_id")]
        public string OriginId { get; set; }

        /// <summary>
        /// Флаг, указывающий, что для получения баланса нужен код доступа (true/false).
        /// </summary>
        [JsonProperty("is_need_sms_verification")]
        public bool IsNeedSmsVerification { get; set; }

        /// <summary>
        /// Текущий баланс бонусных баллов по программе лояльности у клиента.
        /// </summary>
        [JsonProperty("total_points")]
        public int TotalPoints { get; set; }

        /// <summary>
        /// Фамилия клиента.
        /// </summary>
        [JsonProperty("last_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество клиента.
        /// </summary>
        [JsonProperty("middle_name")]
        public string MiddleName { get; set; }
    }

    /// <summary>
    /// Same shape as VariableResponce: one name and its value.
    /// </summary>
    public class UserCustomVarResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Имя пользовательской переменной.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Значение пользовательской переменной.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// One loyalty operation. PointsDelta and DebitedPointsDelta are ints, and Price is 0.0 for
    /// operations that are not purchases.
    /// </summary>
    public class UserHistory
    {
        /// <summary>
        /// Идентификатор операции в PelnoLor-системе.
        /// </summary>
        [JsonProperty("action")]
        public string Action { get; set; }

        /// <summary>
        /// Дата операции.
        /// </summary>
        [JsonProperty("action_date")]
        public DateTimeOffset ActionDate { get; set; }

        /// <summary>
        /// Признак того, что эта операция закрыта (бонусные баллы начислены или списаны).
        /// </summary>
        [JsonProperty("is_completed")]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Дельта в бонусных баллах.
        /// </summary>
        [JsonProperty("points_delta")]
        public int PointsDelta { get; set; }

        /// <summary>
        /// Название операции.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Номер чека, по которому производилась эта операция (если отсутствует, этот параметр возвращается как null).
        /// </summary>
        [JsonProperty("order_num")]
        public string OrderNum { get; set; }

        /// <summary>
        /// Сумма чека (если операция связана с покупкой, иначе возвращается 0.0).
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }

        /// <summary>
        /// Количество потраченных с баланса бонусных баллов.
        /// </summary>
        [JsonProperty("debited_points_delta")]
        public int DebitedPointsDelta { get; set; }

        /// <summary>
        /// Идентификатор торговой точки из PelnoLor-системы.
        /// </summary>
        [JsonProperty("store_department_id")]
        public int StoreDepartmentId { get; set; }
    }

    /// <summary>
    /// Point balances in whole points. Absent keys read as 0.
    /// </summary>
    public class UserPoints
    {
        /// <summary>
        /// Сума бонусных баллов, использованных в виде дополнительной платы при покупке.
        /// </summary>
        [JsonProperty("spent_extra")]
        public int SpentExtra { get; set; }

        /// <summary>
        /// Сумма подтвержденных бонусных баллов по программе лояльности.
        /// </summary>
        [JsonProperty("confirmed")]
        public int Confirmed { get; set; }

        /// <summary>
        /// Текущий баланс бонусных баллов по программе лояльности.
        /// </summary>
        [JsonProperty("total")]
        public int Total { get; set; }

        /// <summary>
        /// Сумма списанных бонусных баллов по программе лояльности.
        /// </summary>
        [JsonProperty("spent")]
        public int Spent { get; set; }

        /// <summary>
        /// Сумма неподтвержденных бонусных баллов по программе лояльности.
        /// </summary>
        [JsonProperty("unconfirmed")]
        public int Unconfirmed { get; set; }
    }

    /// <summary>
    /// Guest profile reply. BirthDate is a DateTime read from a "YYYY-MM-DD" string, and Sex maps
    /// through the Gender enum, so an unknown string fails deserialization. History holds up to the
    /// last 10 operations.
    /// </summary>
    public class UserResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Фамилия пользователя.
        /// </summary>
        [JsonProperty("last_name")]
        public string LastName { get; set; }

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество пользователя.
        /// </summary>
        [JsonProperty("middle_name")]
        public string MiddleName { get; set; }

        /// <summary>
        /// Системный идентификатор пользователя из PelnoLor.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Идентификатор пользователя из стороннего сервиса.
        /// </summary>
        [JsonProperty("origin_user_id")]
        public string OriginUserId { get; set; }

        /// <summary>
        /// Пол — male/female.
        /// </summary>
        [JsonProperty("sex")]
        public Gender? Sex { get; set; }

        /// <summary>
        /// Мобильный номер пользователя.
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Пригласительный промо-код.
        /// </summary>
        [JsonProperty("referral_promocode")]
        public string ReferralPromocode { get; set; }

        /// <summary>
        /// День рождения в формате «ГГГГ-ММ-ДД».
        /// </summary>
        [JsonProperty("birth_date")]
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// E-mail пользователя.
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Хэш для идентификации пользователя при входе по паролю (может быть использован для создания QR-кода с целью быстрого входа в систему).
        /// </summary>
        [JsonProperty("auth_hash")]
        public string AuthHash { get; set; }

        /// <summary>
        /// Информация о бонусных баллах пользователя.
        /// </summary>
        [JsonProperty("points")]
        public UserPoints Points { get; set; }

        /// <summary>
        /// Информация о 10 последних операциях пользователя по программе лояльности.
        /// </summary>
        [JsonProperty("history")]
        public ReadOnlyCollection<UserHistory> History { get; set; }
    }

    /// <summary>
    /// Tag or event attached to a guest. Kind tells the two apart with the strings "event" or
    /// "tag". All flags are nullable, so a missing key stays null.
    /// </summary>
    public class UserTag
    {
        /// <summary>
        /// Системный идентификатор тега.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Является ли категорией тегов, например Рассылки.
        /// </summary>
        [JsonProperty("is_category")]
        public bool? IsCategory { get; set; }
        
        /// <summary>
        /// Дата изменения события для пользователя.
        /// </summary>
        [JsonProperty("update_date")]
        public DateTimeOffset? UpdateDate { get; set; }
        
        /// <summary>
        /// Тип этого события — event/tag.
        /// </summary>
        [JsonProperty("kind")]
        public string Kind { get; set; }
        
        /// <summary>
        /// Дата подключения события (тега).
        /// </summary>
        [JsonProperty("create_date")]
        public DateTimeOffset? CreateDate { get; set; }
        
        /// <summary>
        /// Ключ тега.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }
        
        /// <summary>
        /// Является ли цепочкой сообщений.
        /// </summary>
        [JsonProperty("is_chains_event")]
        public bool? IsChainsEvent { get; set; }
        
        /// <summary>
        /// Отправитель SMS по умолчанию.
        /// </summary>
        [JsonProperty("sender_name")]
        public string SenderName { get; set; }
        
        /// <summary>
        /// Является ли кампанией шаблонов сообщений.
        /// </summary>
        [JsonProperty("is_campaigns_event")]
        public bool? IsCampaignsEvent { get; set; }
        
        /// <summary>
        /// Системный идентификатор родительского тега.
        /// </summary>
        [JsonProperty("parent_id")]
        public string ParentId { get; set; }
        
        /// <summary>
        /// Подсказка — “Помощь по переменным для sms шаблона”.
        /// </summary>
        [JsonProperty("sender_templates_vars_help")]
        public string SenderTemplatesVarsHelp { get; set; }
        
        /// <summary>
        /// Цвет
        /// </summary>
        [JsonProperty("category_color")]
        public string CategoryColor { get; set; }
        
        /// <summary>
        /// Является ли событием шаблонов сообщений или цепочки отправки.
        /// </summary>
        [JsonProperty("is_future")]
        public bool? IsFuture { get; set; }
        
        /// <summary>
        /// Название тега/события.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Tags arrive under the "events" key, not "tags".
    /// </summary>
    public class UserTagsResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Массив тегов пользователя.
        /// </summary>
        [JsonProperty("events")]
        public ReadOnlyCollection<UserTag> Events { get; set; }
    }

    /// <summary>
    /// Same shape as UserCustomVarResponce: one name and its value.
    /// </summary>
    public class VariableResponce : BasePelnoLorResponce
    {
        /// <summary>
        /// Имя пользовательской переменной.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Значение пользовательской переменной.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
