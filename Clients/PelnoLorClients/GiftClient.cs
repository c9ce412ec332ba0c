/*
 * Calls three gift endpoints of the PelnoLor service: list gifts, record a purchase and delete a
 * purchase. Each method builds a GET request carrying the user id parameter and adds the caller's
 * non-null parameters. It runs the request through the inherited RestClient with the shared logger
 * and returns the response's Data. Any exception is logged and returned as a response object with
 * an error status and the exception message instead of being thrown.
 */
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using System;
using System.Collections.Generic;
using RestSharp;
using System.Linq;
using Clients.PelnoLorClients.Enums;

namespace Clients.PelnoLorClients
{
    public class GiftClient : BasePelnoLorClient, IGiftClient
    {
        #region Private Fields

        private const string UriPathForGetGiftList = "api/v1/gifts/list";

        private const string UriPathForSetGift = "api/v2/gifts/purchases/new";

        private const string UriPathForDeleteGift = "api/v2/gifts/purchases/delete";


        #endregion

        #region Constructors

        public GiftClient() : base() { }

        #endregion

        #region Public Methods

        public GiftListResponce GetGiftsList(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForGetGiftList,
                    Method = Method.Get
                }.AddParameterIfNotNull(userIdParam);
                // Returns Data as the Execute extension produces it, with no HTTP status check
                // here.
                return RestClient.Execute<GiftListResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                // Callers see failures through Status and Message, so they need no try/catch of
                // their own.
                return new GiftListResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        public SetGiftResponce SetGift(
            KeyValuePair<UserIdParam, object> userIdParam, 
            Dictionary<SetGiftParam, object> requestParams)
        {
            try
            {
                // Sent as a GET like the other two calls, so the purchase details travel as
                // request parameters.
                var request = new RestRequest()
                {
                    Resource = UriPathForSetGift,
                    Method = Method.Get
                }.AddParameterIfNotNull(userIdParam);

                // Null-valued entries are dropped before they are added. A null dictionary makes
                // Where throw, which the catch below turns into an error response.
                requestParams.Where(param => param.Value != null)
                    .ToList()
                    .ForEach(param => request.AddParameterIfNotNull(param));

                return RestClient.Execute<SetGiftResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new SetGiftResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        public DeleteGiftResponce DeleteGift(
            Dictionary<DeleteGiftParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default (KeyValuePair<UserIdParam, object>))
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForDeleteGift,
                    Method = Method.Get
                }.AddParameterIfNotNull(userIdParam);

                // Same filtering as in SetGift: null values are skipped, and a null dictionary
                // ends in the error response.
                requestParams.Where(param => param.Value != null)
                    .ToList()
                    .ForEach(param => request.AddParameterIfNotNull(param));
                return RestClient.Execute<DeleteGiftResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new DeleteGiftResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        #endregion
    }
}
