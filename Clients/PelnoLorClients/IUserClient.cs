/*
 * User operations against the loyalty backend: create a user from several identifiers with
 * optional profile fields, read balance, info, tags and variables, merge and update. Most methods
 * pick the user by one identifier pair. The last three take a phone string instead, and
 * GetUserInfo's history defaults to 1.
 */
using System.Collections.Generic;

using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Models;


namespace Clients.PelnoLorClients
{
    public interface IUserClient
    {
        UserResponce AddUser(Dictionary<UserIdParam, object> userIdParams, Dictionary<AddUserParam, object> requestParams = null);
        ActionsBalanceResponce GetUserActionsBalance(KeyValuePair<UserIdParam, object> userIdParam);
        UserResponce GetUserInfo(KeyValuePair<UserIdParam, object> userIdParam, int history = 1);
        UserTagsResponce GetUserTags(KeyValuePair<UserIdParam, object> userIdParam);
        VariableResponce GetUserVariable(KeyValuePair<UserIdParam, object> userIdParam, string name);
        /// <summary>
        /// Data moves from the user named by the from-pair into the user named by the to-pair.
        /// </summary>
        UserResponce MergeUsers(KeyValuePair<MergeFromUserParam, object> fromUserIdParam, KeyValuePair<MergeToUserParam, object> toUserIdParam);
        UserResponce UpdateUser(KeyValuePair<UserIdParam, object> userIdParam, Dictionary<UpdateUserParam, object> requestParams);
        UserAttributesResponce GetUserAttributes(string user_phone);
        UserCustomVarResponce GetUserCustomVar(string user_phone, string name);
        MarketingActionsResponce GetMarketingActions(string user_phone);
    }
}
