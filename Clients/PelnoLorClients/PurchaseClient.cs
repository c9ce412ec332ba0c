/*
 * Drives a purchase through the loyalty service: creating, reading, confirming, editing, deleting
 * and returning items, plus a discount calculation. Reading, confirming, deleting, editing and
 * returning identify the purchase by the order number sent as order_num. Each method builds a GET
 * RestRequest on its relative path, adds non-null parameters through AddParameterIfNotNull, runs
 * it on the inherited RestClient, whose authenticator supplies the token, and returns the
 * deserialized Data. Exceptions inside the try blocks are logged and turned into a response with
 * Status error and the exception message.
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
    /// <summary>
    /// Purchase lifecycle and discount calculation. Every method except Calc catches all exceptions
    /// and returns an error response.
    /// </summary>
    public class PurchaseClient : BasePelnoLorClient, IPurchaseClient
    {
        #region Private Fields
        /// <summary>
        /// All paths are relative to PelnoLorConfig.Server, the base address set in
        /// BasePelnoLorClient.
        /// </summary>
        private const string UriPathForCreatePurchase = "api/v2/purchases/new";

        private const string UriPathForGetPurchase = "api/v2/purchases/get";

        private const string UriPathForConfirmPurchase = "api/v2/purchases/confirm";

        /// <summary>
        /// Deletion is the only call here on the v1 API; the others use v2.
        /// </summary>
        private const string UriPathForDeletePurchase = "api/v1/purchases/delete";

        private const string UriPathForUpdatePurchase = "api/v2/purchases/edit";

        private const string UriPathForReturnPurchase = "api/v2/purchases/returns/create";

        private const string UriPathForCalc = "api/v2/marketing-actions/calc";

        /// <summary>
        /// Query name used by GetPurchase, ConfirmPurchase, DeletePurchase, UpdatePurchase and
        /// ReturnPurchase to identify the purchase.
        /// </summary>
        private const string NameParamOrderNum = "order_num";

        private const string NameParamReturnCart = "return_cart";

        private const string NameParamDiscountPointsWriteoff = "discount_points_writeoff";

        /// <summary>
        /// In Calc this name carries an object with an empty items list, limit 9 and enable 1.
        /// </summary>
        private const string NameParamRecomendations = "recommendations";

        /// <summary>
        /// Calc sends this value under discount_points_writeoff on every request, so the default is
        /// a write-off of zero.
        /// </summary>
        private const string EmptyDiscountPointsWriteoffValue = "0";

        /// <summary>
        /// Fixed defaults for the recommendations block that Calc always sends.
        /// </summary>
        private const int RecomendationsLimitDefaultValue = 9;

        private const int RecomendationsEnableDefaultValue = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless, so all setup (logger, config, and the RestClient with its timeout and
        /// authenticator) happens in the base constructor.
        /// </summary>
        public PurchaseClient() : base() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only creation goes through SafeExecute with the values 25 and 10, unlike the plain
        /// Execute used by the other calls.
        /// </summary>
        public PurchaseResponce CreatePurchase(
            Dictionary<CreatePurchaseParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default)
        {
            try
            {
                // When userIdParam is omitted it is the default pair, with Value null and Key the
                // enum's zero value, and it is still passed to AddParameterIfNotNull.
                var request = new RestRequest()
                {                    
                    Resource = UriPathForCreatePurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(userIdParam);
                // Dictionary keys are unique, so each parameter is added at most once; null values
                // are dropped.
                requestParams.Where(param => param.Value != null)
                    .ToList()
                    .ForEach(param => request.AddParameterIfNotNull(param));
                // The values 25 and 10 are passed straight to SafeExecute; as with the other
                // calls, only the Data of its result is returned.
                return RestClient.SafeExecute<PurchaseResponce>(request, Logger, 25, 10).Data;
            }
            catch(Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Reads a purchase by order number alone, the only parameter besides those the
        /// authenticator adds.
        /// </summary>
        public PurchaseResponce GetPurchase(string orderNum)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForGetPurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamOrderNum, orderNum);
                return RestClient.Execute<PurchaseResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Confirmation takes the same single order_num as GetPurchase and returns the same
        /// PurchaseResponce type.
        /// </summary>
        public PurchaseResponce ConfirmPurchase(string orderNum)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForConfirmPurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamOrderNum, orderNum);
                return RestClient.Execute<PurchaseResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Returns DeletedPurchaseResponce rather than PurchaseResponce, so deletion has its own
        /// result type.
        /// </summary>
        public DeletedPurchaseResponce DeletePurchase(string orderNum)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForDeletePurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamOrderNum, orderNum);
                return RestClient.Execute<DeletedPurchaseResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new DeletedPurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// order_num is added first, then each non-null entry of requestParams; a null
        /// requestParams throws inside the try and comes back as an error response.
        /// </summary>
        public PurchaseResponce UpdatePurchase(
            string orderNum, 
            Dictionary<UpdatePurchaseParam, object> requestParams)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForUpdatePurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamOrderNum, orderNum);
                requestParams.Where(param => param.Value != null)
                    .ToList()
                    .ForEach(param => request.AddParameterIfNotNull(param));
                return RestClient.Execute<PurchaseResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// returnCart is passed as one object value under return_cart; a null cart leaves the
        /// parameter out.
        /// </summary>
        public PurchaseResponce ReturnPurchase(
            string orderNum, 
            Dictionary<int, ReturnPosition> returnCart)
        {
            try
            {
                // order_num is added before return_cart; the dictionary is not filtered here, so
                // entries whose ReturnPosition is null are passed along inside the cart.
                var request = new RestRequest()
                {
                    Resource = UriPathForReturnPurchase,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamOrderNum, orderNum)
                .AddParameterIfNotNull(NameParamReturnCart, returnCart);
                return RestClient.Execute<PurchaseResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new PurchaseResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// A null requestParams throws ArgumentNullException before the try block, so the caller
        /// gets it instead of an error response.
        /// </summary>
        public CalcResponce Calc(
            Dictionary<CalcParam, object> requestParams, 
            KeyValuePair<UserIdParam, object> userIdParam = default)
        {
            // This check stops a null dictionary before the Where call below, where the exception
            // would otherwise be caught and returned as an error response.
            if (requestParams is null)
                throw new ArgumentNullException("requestParams");
            try
            {
                // The write-off of "0" and the recommendations block are added first, so a caller
                // parameter with the same name would be added after them.
                var request = new RestRequest()
                {
                    Resource = UriPathForCalc,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamDiscountPointsWriteoff, EmptyDiscountPointsWriteoffValue)
                .AddParameterIfNotNull(
                    NameParamRecomendations, 
                    new { items = new List<object>(), limit = RecomendationsLimitDefaultValue, enable = RecomendationsEnableDefaultValue})
                .AddParameterIfNotNull(userIdParam);
                // Caller entries come last; only entries whose value is null are dropped, so zero
                // or false values are still sent.
                requestParams.Where(param => param.Value != null)
                    .ToList()
                    .ForEach(param => request.AddParameterIfNotNull(param));
                // Unlike CreatePurchase, the calculation uses plain Execute; the deserialized
                // CalcResponce is returned without any check here.
                return RestClient.Execute<CalcResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                // Exceptions from building or sending the request, after the null check, end up
                // here as an error CalcResponce.
                Logger.Error(ex, ex.Message);
                return new CalcResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        #endregion
    }
}
