/*
 * Promocode lookups: by number alone, by number for a given user, or a search where the user
 * identifier is nullable and null by default.
 */
using Clients.PelnoLorClients.Models;

using System.Collections.Generic;
using Clients.PelnoLorClients.Enums;

namespace Clients.PelnoLorClients
{
    public interface IPromocodeClient
    {
        PromocodeInfoResponce GetPromocodeInfo(string number);
        PromocodeResponce GetPromocodesForUser(KeyValuePair<UserIdParam, object> userIdParam, string number);
        PromocodeResponce SearchPromocode(string number, KeyValuePair<UserIdParam, object>? userIdParam = null);
    }
}
