using CacheManager;
using Ninject;
using PluginKernel.Extensions;
using Resto.Front.Api.Data.Orders;
using System;

namespace Clients.PelnoLorClients.Extensions
{
	/// <summary>
	/// The promo code is cached per order guid for two days; there is at most one code per order.
	/// </summary>
	public static class OrderPromocodeExtensions
	{
		// описание стелажа кеширования
		private const string RegionName = "OrderPromocodeExtensions";

		// и на сколько долго будут храниться данные
		private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

		/// <summary>
		/// добавить промокод к заказу
		/// </summary>
		/// <param name="order">заказ</param>
		/// <param name="promocode">промокод</param>
		public static void SetPromocode(this IOrder order, string promocode)
		{
			var orderId = order.GetGuid().ToString();

			var cache = CacheDIController.Kernel.Get<ICache>();

			cache.Set(orderId, promocode, RegionName, AbsoluteExpiration);
		}

		/// <summary>
		/// получить промокод из заказа
		/// </summary>
		/// <param name="order">заказ</param>
		/// <returns>промокод</returns>
		public static string GetPromocode(this IOrder order)
		{
			var orderId = order.GetGuid().ToString();

			var cache = CacheDIController.Kernel.Get<ICache>();

			var data = cache.Get(orderId, RegionName);

			// A missing or blank code comes back as an empty string, never null.
			if (!string.IsNullOrWhiteSpace(data))
			{
				return data;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// очистить промокод из заказа
		/// </summary>
		/// <param name="order">заказ</param>
		public static void ClearPromocode(this IOrder order)
		{
			// Removes the entry, so IsCheckIn-style checks and GetPromocode see no code
			// afterwards.
			var orderId = order.GetGuid().ToString();

			var cache = CacheDIController.Kernel.Get<ICache>();

			cache.Remove(orderId, RegionName);
		}
	}
}
