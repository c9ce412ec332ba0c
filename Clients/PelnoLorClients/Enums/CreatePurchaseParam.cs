namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// Unlike UpdatePurchaseParam, order_num travels inside the dictionary. Values stored as
    /// non-strings are sent by AddParameterIfNotNull through the JSON path, e.g. force_complete as
    /// an int, discount_points_writeoff as a double or an attrs object.
    /// </summary>
    public enum CreatePurchaseParam
    {
        /// <summary>
        /// (string), (обязательный параметр) – уникальный ID покупки, номер покупки, должен регистро-зависимо не повторяться в рамках одного бэкенда Staff-CP
        /// </summary>
        order_num,

        /// <summary>
        /// (string), обязательный параметр, если cart_id не указан, смотрите Списком товаров.
        /// </summary>
        cart,

        /// <summary>
        /// (integer), вместо корзины можно указать cart_id, полученный от ТКУРО(3), содержащий список товаров покупки, загруженный с справочника посредством ТКУРО
        /// </summary>
        cart_id,

        /// <summary>
        /// (string), строка, содержащая указанные кодами (numbers) промоакции, разделённые запятой.
        /// </summary>
        promocodes,

        /// <summary>
        /// (double), Количество баллов для списания по покупке. Указанное значение будет проверено бэкэндом.
        /// </summary>
        discount_points_writeoff,

        /// <summary>
        /// (int), Factor==1 – подтверждение покупки, Factor==0 – не подтверждать покупку. В любом случае, расчёт возвращается в объекте.
        /// </summary>
        force_complete,

        /// <summary>
        /// (json), смотрите Параметры атрибутов покупки.
        /// </summary>
        attrs
    }
}
