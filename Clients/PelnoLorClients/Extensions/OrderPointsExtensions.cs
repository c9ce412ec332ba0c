using CacheManager;
using Ninject;
using PluginKernel.Extensions;
using Resto.Front.Api.Data.Orders;
using System;

namespace Clients.PelnoLorClients.Extensions
{
	/// <summary>
	/// Bonus points are cached per order guid as a decimal string for two days.
	/// </summary>
	public static class OrderPointsExtensions
    {
		// описание стелажа кеширования
		private const string RegionName = "OrderPointsExtensions";

		// и на сколько долго будут храниться данные
		private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

		/// <summary>
		/// добавить баллы к заказу
		/// </summary>
		/// <param name="order">заказ</param>
		/// <param name="points">баллы</param>
		public static void SetPoints(this IOrder order, decimal points)
		{
			var orderId = order.GetGuid().ToString();

			// The value is written with the current culture and parsed back with it, so both sides
			// must run under the same culture.
			var data = points.ToString();

			var cache = CacheDIController.Kernel.Get<ICache>();

			cache.Set(orderId, data, RegionName, AbsoluteExpiration);
		}

		/// <summary>
		/// получить баллы к заказу
		/// </summary>
		/// <param name="order">заказ</param>
		/// <returns>баллы</returns>
		public static decimal GetPoints(this IOrder order)
		{
			var orderId = order.GetGuid().ToString();

			var cache = CacheDIController.Kernel.Get<ICache>();

			var data = cache.Get(orderId, RegionName);

			// A missing or blank entry reads as zero points.
			if (!string.IsNullOrWhiteSpace(data))
			{
				return decimal.Parse(data);
			}
			else
			{
				return decimal.Zero;
			}
		}
	}
}
