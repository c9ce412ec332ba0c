namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// Unlike the other parameter sets, the user identifiers are members here and can go in
    /// requestParams, beside Calc's separate userIdParam. Member names become parameter names
    /// through AddParameterIfNotNull, e.g. card_numbers.
    /// </summary>
    public enum CalcParam
    {
        /// <summary>
        /// string, (обязательный параметр) – телефон пользователя.
        /// </summary>
        user_phone,

        /// <summary>
        /// string, (обязательный параметр) – внутренний ID пользователя у клиента.
        /// </summary>
        origin_user_id,

        /// <summary>
        /// string, подробнее см. в разделе Список товаров.
        /// </summary>
        cart,

        /// <summary>
        /// string, строка, содержащая указанные кодами (numbers) промоакции, разделённые запятой.
        /// </summary>
        promocodes,

        /// <summary>
        /// string, строка, содержащая указанные кодами (numbers) дополнительные карты пользователя, разделённые запятой.
        /// </summary>
        card_numbers,

        /// <summary>
        /// Значение yes для данного параметра запроса в ответе на расчёт будет объект обладающий более подробной информацией о товарах в cart_with_marketing,
        /// где будут указаны применённые к каждой позиции маркетинговые действия и примененные к ним подарки.
        /// </summary>
        verbose
    }
}
