/*
 * Saves orders as JSON into a shared cache region and links later orders to them: GetParent picks
 * the earliest stored order that shares an item, and GetGuid, GetNumber and the combined code
 * string use its values or fall back to the order's own. IsSavedOnCurrentTerminal compares
 * terminals through the injected operation service.
 */
using CacheManager;
using Ninject;
using NinjectKernel;
using Newtonsoft.Json;
using PluginKernel.Extensions.Models;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PluginKernel.Extensions
{
    public static class OrderExtensions
    {
        /// <summary>
        /// Region name "StornedOrder", shared by SaveAsStorned and StornedOrders.
        /// </summary>
        private const string StornedOrdersRegionName = nameof(StornedOrder);

        /// <summary>
        /// Получить уникальный идентификатор заказа.
        /// </summary>
        /// <param name="order">Экземпляр заказа.</param>
        /// <returns>Уникальный идентификатор заказа.</returns>
        public static Guid GetGuid(this IOrder order)
        {
            if (order == null) throw new ArgumentNullException(nameof(order));

            // If stored order 17 shares an item with this order, its id is returned; with no match
            // or no cached region, the order's own id is used.
            return order.GetParent()?.Id ?? order.Id;
        }

        /// <summary>
        /// Получить экземпляр уникального номера заказа.
        /// </summary>
        /// <param name="order">Экземпляр заказа.</param>
        /// <returns>Уникальный номер заказа.</returns>
        public static int GetNumber(this IOrder order)
        {
            if (order == null) throw new ArgumentNullException(nameof(order));

            return order.GetParent()?.Number ?? order.Number;
        }

        /// <summary>
        /// Генерирует повторяющийся набор чисел на основе уникального номера и идентификатора заказа для отправки на PelnoLor.
        /// </summary>
        /// <param name="order">Экземпляр заказа.</param>
        /// <returns>Строковое представление уникального кода для PelnoLor.</returns>
        public static string GetOrderNumForPelnoLor(this IOrder order)
        {
            if (order == null) throw new ArgumentNullException(nameof(order));

            // Produces e.g. "17 / <parent id>", so orders linked to one stored order give the same
            // string.
            return $"{order.GetNumber()} / {order.GetGuid()}";
        }

        public static StornedOrder GetParent(this IOrder order)
        {
            if (order == null) throw new ArgumentNullException(nameof(order));

            // Skips the order itself, keeps those sharing at least one item id, and takes the
            // lowest number; null when the cache returns no region.
            return StornedOrders?
                .Where(i => i.Id != order.Id)
                .Where(i => i.Items.Select(j => j.Id).Intersect(order.Items.Select(j => j.Id)).Any())
                .OrderBy(i => i.Number)
                .FirstOrDefault();
        }

        public static bool IsSavedOnCurrentTerminal(this IOrder order)
        {
            try
            {
                if (order == null) throw new ArgumentNullException(nameof(order));
                var service = PluginDIController.Kernel.Get<IOperationService>();

                return service.GetHostTerminal().Equals(service.GetLastChangedOrderTerminal(order));
            }
            catch (Exception)
            {
                // Any failure, including a null order or a missing service, reports the order as
                // not saved here.
                return false;
            }
        }

        public static void SaveAsStorned(this IOrder order)
        {
            if (order == null) throw new ArgumentNullException(nameof(order));

            var key = order.Id.ToString();
            var value = order.ToJson();
            var cache = CacheDIController.Kernel.Get<ICache>();

            // The whole order is stored under its id and expires one day after saving.
            cache.Set(key, value, StornedOrdersRegionName, DateTimeOffset.Now.AddDays(1));
        }

        public static IEnumerable<StornedOrder> StornedOrders
        {
            get
            {
                var stornedOrders = CacheDIController.Kernel.Get<ICache>().GetAll(StornedOrdersRegionName);

                // Deserialization is deferred, so each enumeration re-reads the JSON; only Id,
                // Number and item ids are mapped.
                return stornedOrders?.Select(i => i.Value.JsonDeserialize<StornedOrder>());
            }
        }
    }
}
