/*
 * Adds a product to an order as a gift and records it in a cache under the item's temporary id.
 * AddGift creates the item with a new id, assigns it to the first guest and prices it at zero
 * unless a price is given. It then stores a JSON OrderGift holding the amount, the product id and
 * the given flag in the "OrderGift" region, where the entry lasts two days from the write.
 */
using System;
using System.Linq;
using CacheManager;
using Clients.PelnoLorClients.Models;
using Newtonsoft.Json;
using Ninject;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;
using PluginKernel.Extensions;
using NinjectKernel;

namespace Clients.PelnoLorClients.Extensions
{
    public static class EditSessionGiftExtensions
    {
        #region Constants

        private const string RegionName = "OrderGift";

        private const int PredefinedPriceForGifts = 0;

        #endregion

        /// <summary>Computed on each write, so every entry is kept for two days from when it is written.</summary>
        private static DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.AddDays(2);

        /// <summary>Расширение для добавления в заказ PelnoLor подарка</summary>
        public static INewOrderProductItemStub AddGift(this IEditSession editSession, IOrder order, IProduct product,
            decimal amount, decimal? price = null, bool isGiven = false)
        {
            if (editSession == null)
            {
                throw new ArgumentNullException(nameof(editSession));
            }

            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            if (product == null)
            {
                throw new ArgumentNullException(nameof(product));
            }

            // A null price becomes 0, while an explicit price such as 5 is kept.
            price ??= PredefinedPriceForGifts;

            Guid orderItemTemporaryId = Guid.NewGuid();

            // With no guests, orderGuest is null and is passed to the session as it is.
            IOrderGuestItem orderGuest = order.Guests.ToList().FirstOrDefault();
            INewOrderProductItemStub orderItem = editSession.AddOrderProductItem(orderItemTemporaryId, amount, product,
                order, orderGuest, productSize: null, course: OrderItemCourse.Main, price: price);

            // The key is the same id passed to AddOrderProductItem, which ties the cache entry to
            // the new item.
            string key = orderItemTemporaryId.ToString();
            string value = new OrderGift
            {
                Amount = amount,
                ProductId = product.Id,
                IsGiven = isGiven
            }.ToJson(Formatting.Indented);

            ICache cache = CacheDIController.Kernel.Get<ICache>();
            cache.Set(key, value, RegionName, AbsoluteExpiration);

            return orderItem;
        }
    }
}
