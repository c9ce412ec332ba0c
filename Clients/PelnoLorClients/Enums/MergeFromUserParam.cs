namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// The from_ prefix keeps the source identifier's name distinct from the target's in the same
    /// request.
    /// </summary>
    public enum MergeFromUserParam
    {
        /// <summary>
        /// Телефон пользователя, из которого необходимо слить данные.
        /// </summary>
        from_phone,

        /// <summary>
        /// Внутренний ID пользователя у клиента, из которого необходимо слить данные.
        /// </summary>
        from_oid,
        /// <summary>
        /// Номер дисконтной карты пользователя, из которого необходимо слить данные.
        /// </summary>
        from_discount_card_no
    }
}
