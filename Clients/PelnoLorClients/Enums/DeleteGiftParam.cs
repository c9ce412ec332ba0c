namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// Same members as SetGiftParam but a separate type, so the two parameter dictionaries are not
    /// interchangeable.
    /// </summary>
    public enum DeleteGiftParam
    {
        /// <summary>
        /// 	ID подарка.
        /// </summary>
        gift_id,

        /// <summary>
        /// 	SKU подарка.
        /// </summary>
        sku,

        /// <summary>
        /// 	Опционально, можно указать номер покупки, в которой использовался промокод по подарку.
        /// </summary>
        order_num
    }
}
