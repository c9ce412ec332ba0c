namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// Member names become request parameter names through AddParameterIfNotNull, so renaming one
    /// changes what is sent.
    /// </summary>
    public enum SetGiftParam
    {
        /// <summary>
        /// ID подарка.
        /// </summary>
        gift_id,

        /// <summary>
        /// SKU подарка.
        /// </summary>
        sku,

        /// <summary>
        /// Опционально, можно указать номер покупки, в которой использовался промокод по подарку.
        /// </summary>
        order_num
    }
}
