using System.Collections.Generic;

using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Models;

namespace Clients.PelnoLorClients
{
    /// <summary>
    /// The pair form can identify the user by origin_user_id or by phone. The string form takes a
    /// phone only.
    /// </summary>
    public interface ISenderClient
    {
        /// <summary>
        /// Запрашивает одноразовый пароль
        /// </summary>
        /// <param name="userIdParam"></param>
        /// <returns></returns>
        SmsCodeResponce SendSmsCode(KeyValuePair<UserIdParam, object> userIdParam);

        /// <summary>
        /// Запрашивает одноразовый пароль
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        SmsCodeResponce SendSmsCode(string phone);
    }
}
