/*
 * Wraps the user endpoints of a remote service. Each public method builds a GET RestRequest from
 * one of the path constants and the caller's id and parameter pairs, then executes it through
 * RestClient with Logger and returns the deserialized body. GetUserInfo, GetUserTags,
 * GetUserActionsBalance and GetUserVariable read through Cache, using a cache section named after
 * the response type, and store ok answers for five seconds. AddUser, UpdateUser and MergeUsers
 * write their ok result into the UserResponce section so that a lookup shortly afterwards can be
 * served from it. GetUserAttributes, GetUserCustomVar and GetMarketingActions take a phone string
 * and never touch the cache.
 */
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using Newtonsoft.Json;
using Ninject;
using PluginKernel.Extensions;
using System.Collections.Generic;
using RestSharp;
using System.Linq;

namespace Clients.PelnoLorClients
{
    /// <summary>
    /// Every call returns a response object instead of throwing: exceptions are logged and turned
    /// into a response with error status and the exception message.
    /// </summary>
    public class UserClient : BasePelnoLorClient, IUserClient
    {
        /// <summary>
        /// Paths are relative: none starts with a slash, so they are joined to whatever base
        /// address RestClient was built with.
        /// </summary>
        private const string UriPathForAdd = "api/v2/users/add";

        private const string UriPathForGetInfo = "api/v2/users/info";

        private const string UriPathForUpdate = "api/v2/users/update";

        private const string UriPathForMerge = "api/v2/users/merge";

        private const string UriPathForGetTagList = "api/v2/users/tags/list";

        /// <summary>
        /// This path and UriPathForMarketingActions are the only ones outside api/v2/users; they
        /// share the marketing-actions prefix.
        /// </summary>
        private const string UriPathForGetActionsBalance = "api/v2/marketing-actions/balance";

        private const string UriPathForGetVariable = "api/v2/users/custom-vars/get";

        private const string UriPathForGetUserAttributes = "api/v2/users/attributes/get-values-by-user";

        /// <summary>
        /// Same path as UriPathForGetVariable, but GetUserCustomVar sends the phone and name
        /// directly instead of an id pair and skips the cache.
        /// </summary>
        private const string UriPathForGetCustomVar = "api/v2/users/custom-vars/get";

        private const string UriPathForMarketingActions = "api/v2/marketing-actions/list";

        /// <summary>
        /// Cache keys for user info are "&lt;history&gt; &lt;hash of id&gt;", so writes after add,
        /// update and merge go under history "0".
        /// </summary>
        private const string EmptyHistoryValue = "0";

        /// <summary>
        /// Default for GetUserInfo's history argument. It is both sent as the "history" parameter
        /// and used as the first part of the cache key, so a default call for an int id of 42 uses
        /// key "1 42".
        /// </summary>
        private const int HistoryDefaultValue = 1;

        /// <summary>
        /// Each non-null id parameter is sent, and after success the result is cached for five
        /// seconds under every id given.
        /// </summary>
        public UserResponce AddUser(Dictionary<UserIdParam, object> userIdParams, Dictionary<AddUserParam, object> requestParams = null)
        {
            try
            {
                // Every endpoint in this class is called with GET, so adding, updating and merging
                // also go out as GET requests.
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForAdd,
                    Method = RestSharp.Method.Get
                };
                // Pairs with a null value are dropped before they reach the request.
                userIdParams.Where(param => param.Value != null).ToList().ForEach(param => request.AddParameterIfNotNull(param));
                // A null requestParams adds nothing, but userIdParams has no such check: a null
                // dictionary throws before any request and comes back as an error response.
                if (requestParams != null)
                {
                    requestParams.Where(param => param.Value != null).ToList().ForEach(param => request.AddParameterIfNotNull(param));
                }

                // The request is sent once; on failure nothing is retried or queued here, and the
                // caller only sees the returned status.
                var user = RestClient.Execute<UserResponce>(request, Logger).Data;

                // Data is not null-checked here, so an empty body throws and ends in the catch
                // block as an error response.
                if(user.Status == ResponceStatus.ok)
                {
                    // The time source is resolved from the plugin kernel on each success, so the
                    // expiry follows its Now and can be controlled through that binding.
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    // Every pair is written, including pairs whose value was null and so were
                    // never sent; with two ids the same JSON is stored twice under two keys.
                    userIdParams.ToList().ForEach(userId =>
                    {
                        // The hash is taken of the whole key-value pair, not of the id value as in
                        // the lookup methods, so these entries can differ from the keys that
                        // GetUserInfo reads.
                        string key = $"{EmptyHistoryValue} { userId.GetHashCode() }";
                        // The section name nameof(UserResponce) is the same one GetUserInfo reads
                        // from, and the entry expires five seconds after this write.
                        Cache.Set(
                            key, 
                            user.ToJson(Formatting.Indented), 
                            nameof(UserResponce),
                            dateTimeOffset.Now.AddSeconds(5));
                    });
                }

                // A response with a non-ok status is passed back unchanged and nothing is cached
                // for it.
                return user;
            }
            catch (System.Exception exeption)
            {
                // The full exception goes to the log; the caller gets only its message in the
                // error response.
                Logger.Error(exeption, exeption.Message);
                return new UserResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// A cached answer younger than five seconds is returned without a request; the key
        /// includes the history flag, so answers with and without history are cached apart.
        /// </summary>
        public UserResponce GetUserInfo(KeyValuePair<UserIdParam, object> userIdParam, int history = HistoryDefaultValue)
        {
            try
            {
                // Value must not be null: GetHashCode on null throws and yields an error response.
                string key = $"{history} {userIdParam.Value.GetHashCode()}";
                // A missing or blank cached string falls through to the network request.
                var cachedValue = Cache.Get(key, nameof(UserResponce));
                if (!string.IsNullOrWhiteSpace(cachedValue))
                {
                    // For an int id of 42, a call with history 0 reads key "0 42", which is the
                    // key UpdateUser and MergeUsers write to; the default history reads "1 42"
                    // instead.
                    return cachedValue.JsonDeserialize<UserResponce>();
                }

                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetInfo,
                    Method = RestSharp.Method.Get
                };

                request.AddParameterIfNotNull(userIdParam);
                // An int is never null, so history is part of every request from this method, even
                // at its default value.
                request.AddParameterIfNotNull("history", history);

                // The ?. here guards against a null execution result, which AddUser, UpdateUser
                // and MergeUsers do not do.
                var response = RestClient.Execute<UserResponce>(request, Logger)?.Data;

                // Only successful answers are cached, so an error is retried on the next call.
                if (response != null && response.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    Cache.Set(
                        key, 
                        response.ToJson(Formatting.Indented), 
                        nameof(UserResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }

                // A missing body becomes an error response with no message.
                return response ?? new UserResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new UserResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Takes a single id, which is used both as a request parameter and, after success, for the
        /// cache key.
        /// </summary>
        public UserResponce UpdateUser(KeyValuePair<UserIdParam, object> userIdParam, Dictionary<UpdateUserParam, object> requestParams)
        {
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForUpdate,
                    Method = RestSharp.Method.Get
                };
                request.AddParameterIfNotNull(userIdParam);
                // requestParams is not null-checked, so passing null throws before the request is
                // sent and returns an error response; pairs with null values are skipped.
                requestParams.Where(param => param.Value != null).ToList().ForEach(param => request.AddParameterIfNotNull(param));

                var user = RestClient.Execute<UserResponce>(request, Logger).Data;

                if (user.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    // Keyed with history "0", so a later GetUserInfo with the default history of 1
                    // does not see this entry.
                    string key = $"{EmptyHistoryValue} {userIdParam.Value.GetHashCode()}";

                    // Uses the same five-second lifetime as the entries written by AddUser and
                    // MergeUsers.
                    Cache.Set(
                        key, 
                        user.ToJson(Formatting.Indented), 
                        nameof(UserResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }

                return user;
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new UserResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// After a successful merge the result is cached under the target user's id only; the
        /// source id's cached entries stay until they expire.
        /// </summary>
        public UserResponce MergeUsers(KeyValuePair<MergeFromUserParam, object> fromUserIdParam, KeyValuePair<MergeToUserParam, object> toUserIdParam)
        {
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForMerge,
                    Method = RestSharp.Method.Get
                };
                // The two pairs have different key types, so the source and the target cannot be
                // swapped without a compile error.
                request.AddParameterIfNotNull(fromUserIdParam);
                request.AddParameterIfNotNull(toUserIdParam);

                var user = RestClient.Execute<UserResponce>(request, Logger).Data;

                if (user.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    // Only the target's value is hashed, under history "0". For an int target id
                    // of 7 the key is "0 7", which GetUserInfo with history 0 reads for the next
                    // five seconds.
                    string key = $"{EmptyHistoryValue} {toUserIdParam.Value.GetHashCode()}";

                    Cache.Set(
                        key, 
                        user.ToJson(Formatting.Indented), 
                        nameof(UserResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }

                return user;
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new UserResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Same read-through order as GetUserInfo: look up the cache by id hash, request on a miss,
        /// and store ok answers for five seconds.
        /// </summary>
        public UserTagsResponce GetUserTags(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                // The key is just the id hash, so tags and balance rely on the cache section name
                // to stay apart.
                var key = $"{userIdParam.Value.GetHashCode()}";
                // The section nameof(UserTagsResponce) keeps these entries apart from user info
                // entries, whose keys also contain the history value.
                var cachedValue = Cache.Get(key, nameof(UserTagsResponce));
                if (!string.IsNullOrWhiteSpace(cachedValue))
                {
                    return cachedValue.JsonDeserialize<UserTagsResponce>();
                }

                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetTagList,
                    Method = RestSharp.Method.Get
                };

                request.AddParameterIfNotNull(userIdParam);
                var response = RestClient.Execute<UserTagsResponce>(request, Logger)?.Data;

                // A null body or an error status is not cached, so the next call asks the service
                // again.
                if (response != null && response.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    Cache.Set(
                        key, 
                        response.ToJson(Formatting.Indented), 
                        nameof(UserTagsResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }
                // A missing body becomes an error status with no message, in line with the other
                // lookups.
                return response ?? new UserTagsResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new UserTagsResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Follows the same read-through pattern as GetUserTags, with ActionsBalanceResponce as
        /// both the result type and the cache section.
        /// </summary>
        public ActionsBalanceResponce GetUserActionsBalance(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                // For an int id of 42 the key is "42", the same string GetUserTags uses for that
                // id.
                var key = $"{userIdParam.Value.GetHashCode()}";
                var cachedValue = Cache.Get(key, nameof(ActionsBalanceResponce));
                if (!string.IsNullOrWhiteSpace(cachedValue))
                {
                    return cachedValue.JsonDeserialize<ActionsBalanceResponce>();
                }

                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetActionsBalance,
                    Method = RestSharp.Method.Get
                };
                request.AddParameterIfNotNull(userIdParam);
                var response = RestClient.Execute<ActionsBalanceResponce>(request, Logger)?.Data;
                // Only ok answers are stored; an error answer is returned but leaves the cache
                // unchanged.
                if (response != null && response.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    // Laid out on fewer lines than the other cache writes but uses the same
                    // five-second expiry.
                    Cache.Set(key, response.ToJson(Formatting.Indented), nameof(ActionsBalanceResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }
                return response ?? new ActionsBalanceResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new ActionsBalanceResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        public VariableResponce GetUserVariable(KeyValuePair<UserIdParam, object> userIdParam, string name)
        {
            try
            {
                // The variable name is part of the key, so each variable of a user is cached
                // separately.
                var key = $"{name} {userIdParam.Value.GetHashCode()}";
                var cachedValue = Cache.Get(key, nameof(VariableResponce));
                if (!string.IsNullOrWhiteSpace(cachedValue))
                {
                    return cachedValue.JsonDeserialize<VariableResponce>();
                }

                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetVariable,
                    Method = RestSharp.Method.Get
                };
                request.AddParameterIfNotNull(userIdParam);
                request.AddParameterIfNotNull("name", name);

                // The body is deserialized as VariableResponce; a null result is not cached and
                // becomes an error response below.
                var response = RestClient.Execute<VariableResponce>(request, Logger)?.Data;
                if (response != null && response.Status == ResponceStatus.ok)
                {
                    var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<NinjectKernel.Wrappers.IDateTimeOffset>();
                    Cache.Set(
                        key, 
                        response.ToJson(Formatting.Indented), 
                        nameof(VariableResponce),
                        dateTimeOffset.Now.AddSeconds(5));
                }
                return response ?? new VariableResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new VariableResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Not cached: every call goes to the service.
        /// </summary>
        public UserAttributesResponce GetUserAttributes(string user_phone)
        {
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetUserAttributes,
                    Method = RestSharp.Method.Get
                };

                // The phone is added as given, with no null filtering, unlike the id pairs in the
                // cached methods.
                request.AddParameter("user_phone", user_phone);

                var response = RestClient.Execute<UserAttributesResponce>(request, Logger)?.Data;
                // No cache write happens on success either, so repeated calls each reach the
                // service.
                return response ?? new UserAttributesResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new UserAttributesResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Hits the same path as GetUserVariable, but identifies the user by phone and returns
        /// UserCustomVarResponce without any caching.
        /// </summary>
        public UserCustomVarResponce GetUserCustomVar(string user_phone, string name)
        {
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForGetCustomVar,
                    Method = RestSharp.Method.Get
                };

                request.AddParameter("user_phone", user_phone);
                // Both parameters are passed straight through; the name is not part of any cache
                // key here because nothing is cached.
                request.AddParameter("name", name);

                var response = RestClient.Execute<UserCustomVarResponce>(request, Logger)?.Data;
                return response ?? new UserCustomVarResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                // Errors are logged and turned into an error response, as in the other methods, so
                // this call never throws to its caller.
                Logger.Error(exeption, exeption.Message);
                return new UserCustomVarResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }

        /// <summary>
        /// Queries the marketing-actions list by phone; like the other phone-based calls, it has no
        /// cache and no retry.
        /// </summary>
        public MarketingActionsResponce GetMarketingActions(string user_phone)
        {
            try
            {
                RestSharp.RestRequest request = new RestSharp.RestRequest()
                {
                    Resource = UriPathForMarketingActions,
                    Method = RestSharp.Method.Get
                };

                request.AddParameter("user_phone", user_phone);

                var response = RestClient.Execute<MarketingActionsResponce>(request, Logger)?.Data;
                // A null body becomes an error status with no message, so callers can check Status
                // alone.
                return response ?? new MarketingActionsResponce { Status = ResponceStatus.error };
            }
            catch (System.Exception exeption)
            {
                Logger.Error(exeption, exeption.Message);
                return new MarketingActionsResponce { Status = ResponceStatus.error, Message = exeption.Message };
            }
        }
    }
}
