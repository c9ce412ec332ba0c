/*
 * Wraps three promo-code lookups on the loyalty service: details of one code, a search by code,
 * and the list of codes for a user. Each method builds a GET RestRequest on its relative path,
 * adds the code number and any user id pair through AddParameterIfNotNull, and runs it on the
 * RestClient inherited from BasePelnoLorClient, whose authenticator attaches the store token and
 * department id. Any exception thrown inside a method is logged and turned into a new response
 * whose Status is error and whose Message is the exception text.
 */
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using System;
using System.Collections.Generic;
using RestSharp;
using Clients.PelnoLorClients.Enums;

namespace Clients.PelnoLorClients
{
    /// <summary>
    /// Promo code lookups. Failures come back as error responses, never as exceptions.
    /// </summary>
    public class PromocodeClient : BasePelnoLorClient, IPromocodeClient
    {
        #region Private Fields
        /// <summary>
        /// Paths are relative; the base address comes from PelnoLorConfig.Server, set in the base
        /// constructor.
        /// </summary>
        private const string UriPathForGetPromocodeInfo = "api/v2/promocodes/info";

        private const string UriPathForSearchPromocode = "api/v2/promocodes/search";

        private const string UriPathForGetPromocodesForUser = "api/v2/promocodes/list-for-user";

        #endregion

        #region Constructors

        public PromocodeClient() : base() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Looks up a single code by its number only; no user id is sent.
        /// </summary>
        public PromocodeInfoResponce GetPromocodeInfo(string number)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForGetPromocodeInfo,
                    Method = Method.Get
                }.AddParameterIfNotNull("number", number);
                // The deserialized Data is handed back as is; this method does not inspect the
                // HTTP status itself.
                return RestClient.Execute<PromocodeInfoResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PromocodeInfoResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// The user id is optional here; null leaves it out, so the search is by number alone.
        /// </summary>
        public PromocodeResponce SearchPromocode(
            string number, 
            KeyValuePair<UserIdParam, object>? userIdParam = null)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForSearchPromocode,
                    Method = Method.Get
                }.AddParameterIfNotNull("number", number);
                // The cast unwraps the nullable pair and is reached only when a value is present.
                if (userIdParam is not null)
                    request.AddParameterIfNotNull((KeyValuePair<UserIdParam, object>)userIdParam);
                return RestClient.Execute<PromocodeResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PromocodeResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Both number and user id are sent when not null; either one can be left out by passing
        /// null.
        /// </summary>
        public PromocodeResponce GetPromocodesForUser(
            KeyValuePair<UserIdParam, object> userIdParam, 
            string number)
        {
            try
            {
                // Unlike SearchPromocode, the user id pair here is not nullable, so it is always
                // passed to AddParameterIfNotNull, after the number.
                var request = new RestRequest()
                {
                    Resource = UriPathForGetPromocodesForUser,
                    Method = Method.Get
                }
                .AddParameterIfNotNull("number", number)
                .AddParameterIfNotNull(userIdParam);
                return RestClient.Execute<PromocodeResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                // Errors thrown while building, sending or deserializing the request all end up
                // here with the same error shape.
                Logger.Error(ex, ex.Message);
                return new PromocodeResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        #endregion
    }
}
