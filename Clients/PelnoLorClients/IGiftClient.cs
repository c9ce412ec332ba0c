/*
 * Gift operations for a user chosen by one identifier pair: list, set and delete gifts. For
 * DeleteGift the user identifier is optional and defaults to an empty pair.
 */
using System.Collections.Generic;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Models;

namespace Clients.PelnoLorClients
{
    public interface IGiftClient
    {
        GiftListResponce GetGiftsList(KeyValuePair<UserIdParam, object> userIdParam);
        SetGiftResponce SetGift(KeyValuePair<UserIdParam, object> userIdParam, Dictionary<SetGiftParam, object> requestParams);
        DeleteGiftResponce DeleteGift(Dictionary<DeleteGiftParam, object> requestParams, KeyValuePair<UserIdParam, object> userIdParam = default);
    }
}
