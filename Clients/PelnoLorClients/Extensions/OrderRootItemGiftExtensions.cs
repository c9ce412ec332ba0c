/*
 * Records which order items are gifts and whether they have been handed out. Each record is an
 * indented JSON OrderGift stored in the cache region "OrderGift" under the item's Id string. An
 * item counts as a gift only while that cache entry exists. MakeGift creates or overwrites the
 * entry; SetGiven and SetUnGiven read it, flip IsGiven and write it back; IsGiven reads it. Every
 * write sets expiry two days from that moment, because AbsoluteExpiration is evaluated on each
 * access.
 */
using CacheManager;
using Clients.PelnoLorClients.Models;
using Newtonsoft.Json;
using Ninject;
using PluginKernel.Extensions;
using Resto.Front.Api.Data.Orders;
using System;

namespace Clients.PelnoLorClients.Extensions
{
    public static class OrderRootItemGiftExtensions
    {
		// описание стелажа кеширования
		private const string RegionName = "OrderGift";

		// и на сколько долго будут храниться данные
		private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

		/// <summary>
		/// пометить блюдо как подарок
		/// </summary>
		/// <param name="rootItem">блюдо</param>
		public static void MakeGift(this IOrderRootItem rootItem, bool isGiven = false)
        {
			if (rootItem == null)
			{
				throw new ArgumentNullException(nameof(rootItem));
			}

			var orderId = rootItem.Id.ToString();

			var productItem = rootItem as IOrderProductItem;

			// Amount and ProductId come from the item viewed as IOrderProductItem. Calling this
			// again replaces any earlier entry, including its IsGiven flag.
			var gift = new OrderGift
			{
				Amount = productItem.Amount,
				ProductId = productItem.Product.Id,
				IsGiven = isGiven
			};

			var data = gift.ToJson(Formatting.Indented);

			var cache = CacheDIController.Kernel.Get<ICache>();

			cache.Set(orderId, data, RegionName, AbsoluteExpiration);
		}

		/// <summary>
		/// пометить подарок как выданый
		/// </summary>
		/// <param name="rootItem">блюдо</param>
		public static void SetGiven(this IOrderRootItem rootItem)
        {
			// Items that are not gifts are left untouched, so no entry is ever created here for an
			// item that was never made a gift.
			if (!rootItem.IsGift())
			{
				return;
			}

			if (rootItem == null)
			{
				throw new ArgumentNullException(nameof(rootItem));
			}

			var cache = CacheDIController.Kernel.Get<ICache>();

			var orderId = rootItem.Id.ToString();

			var data = cache.Get(orderId, RegionName);

			var gift = data.JsonDeserialize<OrderGift>();
	
			gift.IsGiven = true;

			var json = gift.ToJson(Formatting.Indented);

			// Writing the entry back restarts the two-day expiry, so marking an item keeps its
			// gift entry alive longer.
			cache.Set(orderId, json, RegionName, AbsoluteExpiration);
		}

		/// <summary>
		/// пометить подарок как не выданный
		/// </summary>
		/// <param name="rootItem">блюдо</param>
		public static void SetUnGiven(this IOrderRootItem rootItem)
        {
			if (rootItem == null)
			{
				throw new ArgumentNullException(nameof(rootItem));
			}

			if (rootItem.IsGift())
			{
			
				var cache = CacheDIController.Kernel.Get<ICache>();

				var orderId = rootItem.Id.ToString();

				var data = cache.Get(orderId, RegionName);

				var gift = data.JsonDeserialize<OrderGift>();

				gift.IsGiven = false;

				var json = gift.ToJson(Formatting.Indented);

				cache.Set(orderId, json, RegionName, AbsoluteExpiration);
			}
		}

		/// <summary>
		/// проверка является ли оно подарком
		/// </summary>
		public static bool IsGift(this IOrderRootItem rootItem)
        {
			if (rootItem == null)
			{
				throw new ArgumentNullException(nameof(rootItem));
			}

			var cache = CacheDIController.Kernel.Get<ICache>();

			var orderId = rootItem.Id.ToString();

			// Only the presence of the key is checked; the stored JSON is not read.
			return cache.Contains(orderId, RegionName);
		}

		/// <summary>
		/// проверка является ли подарком уже выданый
		/// </summary>
		public static bool IsGiven(this IOrderRootItem rootItem)
        {
			if (rootItem == null)
			{
				throw new ArgumentNullException(nameof(rootItem));
			}

			if (rootItem.IsGift())
			{
				var cache = CacheDIController.Kernel.Get<ICache>();

				var orderId = rootItem.Id.ToString();

				var data = cache.Get(orderId, RegionName);

				var gift = data.JsonDeserialize<OrderGift>();

				return gift.IsGiven;
			}

			// Items that are not gifts report false, the same result as a gift that has not yet
			// been given.
			return false;
		}
	}
}
