namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// There is no order_num member because UpdatePurchase names the purchase by its orderNum
    /// argument. cart and cart_id are alternatives. Member names become parameter names through
    /// AddParameterIfNotNull.
    /// </summary>
    public enum UpdatePurchaseParam
    {
        /// <summary>
        /// (string), смотрите Списком товаров.
        /// </summary>
        cart,

        /// <summary>
        /// (integer), вместо корзины можно указать cart_id, полученный от ТКУРО(3), содержащий список товаров покупки,
        /// загруженный с справочника посредством ТКУРО
        /// </summary>
        cart_id,

        /// <summary>
        /// (double), Количество баллов для списания по покупке. Указанное значение будет проверено бэкэндом.
        /// </summary>
        discount_points_writeoff,

        /// <summary>
        /// (string), строка, содержащая указанные кодами (numbers) промоакции, разделённые запятой.
        /// </summary>
        promocodes,

        /// <summary>
        /// (json), объект, содержащий записанные и активные по покупке атрибуты, для передачи атрибута необходимо передать свойсво var и одно из
        /// его возможных значений intVal, floatVal, strVal, boolVal, dateVal.
        /// </summary>
        attrs
    }
}
