using System;
using CacheManager;
using PluginKernel.Extensions;
using Ninject;
using NinjectKernel;
using Resto.Front.Api.Data.Orders;

namespace Clients.PelnoLorClients.Extensions
{
    public static class OrderDiscountExtensions
    {
        #region Constants

        private const string RegionName = "PelnoLorDiscount";

        private const int EmptyDiscountValue = 0;

        #endregion

        /// <summary>Computed on each write, so every entry is kept for two days from when it is written.</summary>
        private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

        /// <summary>Кэширует данные по скидке выбранного заказа</summary>
        public static void SetDiscount(this IOrder order, decimal discount)
        {
            string key = order.GetGuid().ToString();
            // Stored with two decimals, so 12.345 is cached as "12.35". The format and
            // decimal.Parse in GetDiscount both use the current culture, so they must agree.
            string value = discount.ToString("0.00");

            ICache cache = CacheDIController.Kernel.Get<ICache>();
            cache.Set(key, value, RegionName, AbsoluteExpiration);
        }

        /// <summary>Получает данные по кэшированной discount у Заказа</summary>
        public static decimal GetDiscount(this IOrder order)
        {
            string key = order.GetGuid().ToString();

            ICache cache = CacheDIController.Kernel.Get<ICache>();
            string resultData = cache.Get(key, RegionName);

            if (!string.IsNullOrWhiteSpace(resultData))
            {
                return decimal.Parse(resultData);
            }

            // With no cached value, the discount is read as 0.
            return EmptyDiscountValue;
        }
    }
}
