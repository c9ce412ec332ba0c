/*
 * Runs the loyalty calculation for an order and caches the response. DoCalcAndAdd builds a request
 * from the check-in phone, the promo code and the cart, calls the purchase client, and caches only
 * ok responses through AddCalcData. GetCalcData reads a cached response back and deserializes it,
 * and ClearCalcData removes it. Entries are stored as JSON in the "CalcResponce" region, keyed by
 * the order's GetGuid, and expire two days after each write.
 */
using System;
using CacheManager;
using PluginKernel.Extensions;
using LogManager;
using Newtonsoft.Json;
using Ninject;
using NinjectKernel;
using System.Collections.Generic;
using System.Linq;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Models;
using Resto.Front.Api.Data.Orders;

namespace Clients.PelnoLorClients.Extensions
{
    public static class OrderCalcDataExtensions
    {
        #region Constants

        private const string RegionName = "CalcResponce";

        private const int VerboseDefaultValue = 1;

        #endregion

        /// <summary>Computed on each write, so every entry is kept for two days from when it is written.</summary>
        private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

        /// <summary>Позволяет добавить кэшированные данные калькуляции к заказу</summary>
        public static void AddCalcData(this IOrder order, CalcResponce calcData)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // AddCalcData, GetCalcData and ClearCalcData all derive the key the same way, so they
            // address the same entry for a given order.
            string key = order.GetGuid().ToString();
            string value = calcData.ToJson(Formatting.Indented);

            ICache cache = CacheDIController.Kernel.Get<ICache>();
            cache.Set(key, value, RegionName, AbsoluteExpiration);
        }
        
        /// <summary>Позволяет получить кэшированные данные калькуляции у заказа</summary>
        public static CalcResponce GetCalcData(this IOrder order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            string key = order.GetGuid().ToString();
            
            ICache cache = CacheDIController.Kernel.Get<ICache>();
            string resultData = cache.Get(key, RegionName);
            
            // A missing or blank entry returns default, so callers must handle the case where no
            // calculation is cached.
            if (!string.IsNullOrWhiteSpace(resultData))
            {
                return resultData.JsonDeserialize<CalcResponce>();
            }
            
            return default;
        }

        /// <summary>Очищает данные калькуляции от кэша</summary>
        public static void ClearCalcData(this IOrder order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            string key = order.GetGuid().ToString();
            
            ICache cache = CacheDIController.Kernel.Get<ICache>();
            // After removal, GetCalcData returns default until DoCalcAndAdd caches an ok response
            // again.
            cache.Remove(key, RegionName);
        }

        /// <summary>Позволяет выполнить калькуляцию и добавить ее в кеш</summary>
        public static CalcResponce DoCalcAndAdd(this IOrder order)
        {
            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                string userPhone = order.GetCheckInData()?.UserPhone;
                // A blank or whitespace phone is sent as null rather than as the blank string.
                userPhone = string.IsNullOrWhiteSpace(userPhone)? null : userPhone;
                
                // The promo array always holds exactly one element; with no promo code that
                // element is an empty string.
                List<string> promos = new List<string> {order.GetPromocode() ?? string.Empty};

                Dictionary<CalcParam, object> reqParams = new Dictionary<CalcParam, object>
                {
                    {CalcParam.user_phone, userPhone},
                    {CalcParam.promocodes, promos.ToArray()},
                    {CalcParam.cart, order.Items.GetCart()},
                    {CalcParam.verbose, VerboseDefaultValue}
                };

                // The user id parameter is passed as a default key-value pair, so the request
                // identifies the user only through user_phone.
                CalcResponce resp = ClientsDIController.Kernel
                    .Get<IPurchaseClient>()
                    .Calc(reqParams, default(KeyValuePair<UserIdParam, object>));

                // A null or failed response is still returned to the caller but is not cached, so
                // any earlier ok response stays in the cache.
                if (resp != null && resp.Status == ResponceStatus.ok)
                {
                    order.AddCalcData(resp);
                }

                return resp;
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown, so callers still receive it, including the
                // ArgumentNullException for a null order.
                var logger = LogDIController.GetLogger("DoCalcAndAdd");
                logger.Error(e, e.Message);
                throw;
            }
        }
    }
}
