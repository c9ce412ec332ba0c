namespace Clients.PelnoLorClients.Enums
{
    /// <summary>
    /// The to_ prefix keeps the target identifier's name distinct from the source's in the same
    /// request.
    /// </summary>
    public enum MergeToUserParam
    {
        /// <summary>
        /// Телефон пользователя, в который переносятся данные.
        /// </summary>
        to_phone,

        /// <summary>
        /// Внутренний ID пользователя у клиента, в который переносятся данные.
        /// </summary>
        to_oid
    }
}
