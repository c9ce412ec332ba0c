namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// user_phone is the zero member, so it is the key of a default KeyValuePair&lt;UserIdParam,
    /// object&gt;.
    /// </summary>
    public enum UserIdParam
    {
        /// <summary>
        /// Телефон пользователя.
        /// </summary>
        user_phone,

        /// <summary>
        /// Внутренний ID пользователя у клиента.
        /// </summary>
        origin_user_id,
        /// <summary>
        /// Номер дисконтной карты пользователя.
        /// </summary>
        discount_card_no
    }
}
