using CacheManager;
using Clients.PelnoLorClients.Models;
using Newtonsoft.Json;
using Ninject;
using PluginKernel.Extensions;
using Resto.Front.Api.Data.Orders;
using System;
using System.Linq;

namespace Clients.PelnoLorClients.Extensions
{
    /// <summary>
    /// Guest check-in data is stored per order as indented JSON, keyed by the order guid, and
    /// expires two days after the last write.
    /// </summary>
    public static class OrderGuestExtensions
    {
		// описание стелажа кеширования
		private const string RegionName = "UserCheckinData";

		// и на сколько долго будут храниться данные
		private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

		/// <summary>
		/// проверка есть ли данные о чекине гостя
		/// </summary>
		/// <param name="order">заказ</param>
		/// <returns>да/нет</returns>
		public static bool IsCheckIn(this IOrder order)
		{
			var orderId = order.GetGuid().ToString();

			// The cache is resolved on every call instead of being held in a field.
			var cache = CacheDIController.Kernel.Get<ICache>();

			return cache.Contains(orderId, RegionName);
		}

		/// <summary>
		/// добавить данные о чекине гостя
		/// </summary>
		/// <param name="order">заказ</param>
		/// <param name="CheckinData">данные о чекине гостя</param>
		public static void CheckIn(this IOrder order, UserCheckinData CheckinData)
		{
			var orderId = order.GetGuid().ToString();

			var data = CheckinData.ToJson(Formatting.Indented);

			var cache = CacheDIController.Kernel.Get<ICache>();

			// Writing again under the same order overwrites the earlier check-in data and restarts
			// the two-day expiry.
			cache.Set(orderId, data, RegionName, AbsoluteExpiration);
		}

		/// <summary>
		/// получить данные о чекине гостта
		/// </summary>
		/// <param name="order">заказ</param>
		/// <returns>данные о чекине гостас</returns>
		public static UserCheckinData GetCheckInData(this IOrder order)
		{
			// Returns null when the order has no check-in entry.
			if (order.IsCheckIn())
			{
				var orderId = order.GetGuid().ToString();

				var cache = CacheDIController.Kernel.Get<ICache>();

				var data = cache.Get(orderId, RegionName);

				// A blank stored value deserializes as an empty object, so the caller gets a
				// default instance rather than null.
				if (string.IsNullOrWhiteSpace(data))
				{
					data = "{}";
				}

				return data.JsonDeserialize<UserCheckinData>();
			}

			return null;
		}
	}
}
