/*
 * Turns order root items into flat Product rows for a cart. GetProducts expands each product,
 * service or compound item into one row for the position and one for each modifier, building row
 * Ids and parent links from the integers that ToInt32 returns. GetCart first drops deleted items
 * and items the gift extensions mark as gifts, then keys the remaining rows by Id.
 */
using Clients.PelnoLorClients.Models;
using PluginKernel.Extensions;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Clients.PelnoLorClients.Extensions
{
	public static class OrderRootItemExtensions
	{
		/// <summary>
		/// игнорирует подарки
		/// </summary>
		public static Dictionary<int, Product> GetCart(this IEnumerable<IOrderRootItem> orderRootItems)
		{
			// The filters run before expansion, so a deleted or gift item is dropped together with
			// all of its modifier rows. ToDictionary throws ArgumentException if two rows share an
			// Id. The Id goes only into the key; the Product value is built without it.
			return orderRootItems
				.Where(item => item.Deleted != true)
				.Where(item => item.IsGift() == false)
				.GetProducts()
				.ToDictionary(item => item.Id, item => new Product
				{
					Sku = item.Sku,
					Quantity = item.Quantity,
					Price = item.Price,
					IsModifer = item.IsModifer,
					ParentPositionNum = item.ParentPositionNum
				});
		}

		public static IEnumerable<Product> GetProducts(this IEnumerable<IOrderRootItem> orderRootItems)
		{
			// Each root item yields its own list of rows, and an item of any other type yields an
			// empty list. ToArray runs the whole expansion at once, so the returned rows hold
			// values copied at call time.
			return orderRootItems.SelectMany(item =>
			{
				List<Product> result = new List<Product>();

				if (item is IOrderProductItem orderProductItem)
				{
					// добавляем позицию в корзину
					result.Add(new Product
					{
						Id = orderProductItem.Id.ToInt32(),
						Sku = orderProductItem.Product?.Id.ToString(),
						Quantity = orderProductItem.Amount,
						Price = orderProductItem.ResultSum
					});

					// проверям есть ли модификаторы
					orderProductItem.AssignedModifiers?.ToList().ForEach(modifier =>
					{
						// A modifier row's Id is the absolute value of the dish integer plus the
						// modifier integer, and its ParentPositionNum is the dish Id. For example,
						// dish 10 with modifier -15 gives Id 5 and parent 10.
						result.Add(new Product
						{
							Id = Math.Abs(orderProductItem.Id.ToInt32() + modifier.Id.ToInt32()),
							Sku = modifier.Product?.Id.ToString(),
							Quantity = modifier.Amount,
							Price = modifier.ResultSum,
							IsModifer = true,
							ParentPositionNum = orderProductItem.Id.ToInt32()
						});
					});

					// готово для блюда есть модификаторы
				}
				else if (item is IOrderServiceItem orderServiceItem)
				{
					// A service always counts as quantity 1 and gets no modifier rows.
					result.Add(new Product
					{
						Id = orderServiceItem.Id.ToInt32(),
						Sku = orderServiceItem.Service?.Id.ToString(),
						Quantity = 1,
						Price = orderServiceItem.ResultSum
					});
				}
				else if (item is IOrderCompoundItem orderCompoundItem)
				{
					if (orderCompoundItem.PrimaryComponent != null)
					{
						// Each component row takes the compound item's Amount rather than its own.
						// Its parent is the compound's absolute Id.
						result.Add(new Product
						{
							Id = Math.Abs(orderCompoundItem.Id.ToInt32() + orderCompoundItem.PrimaryComponent.Id.ToInt32()),
							Sku = orderCompoundItem.PrimaryComponent.Product?.Id.ToString(),
							Quantity = orderCompoundItem.Amount,
							Price = orderCompoundItem.PrimaryComponent.ResultSum,
							IsModifer = false,
							ParentPositionNum = Math.Abs(orderCompoundItem.Id.ToInt32())
						});

						orderCompoundItem.PrimaryComponent.Modifiers?.ToList().ForEach(modifier =>
						{
							// Component modifiers point at their component row's derived Id, so
							// they nest under that component rather than directly under the
							// compound.
							result.Add(new Product
							{
								Id = Math.Abs(orderCompoundItem.Id.ToInt32() + modifier.Id.ToInt32()),
								Sku = modifier.Product?.Id.ToString(),
								Quantity = modifier.Amount,
								Price = modifier.ResultSum,
								IsModifer = true,
								ParentPositionNum = Math.Abs(orderCompoundItem.Id.ToInt32() + orderCompoundItem.PrimaryComponent.Id.ToInt32())
							});
						});
					}

					if (orderCompoundItem.SecondaryComponent != null)
					{
						result.Add(new Product
						{
							Id = Math.Abs(orderCompoundItem.Id.ToInt32() + orderCompoundItem.SecondaryComponent.Id.ToInt32()),
							Sku = orderCompoundItem.SecondaryComponent.Product?.Id.ToString(),
							Quantity = orderCompoundItem.Amount,
							Price = orderCompoundItem.SecondaryComponent.ResultSum,
							IsModifer = false,
							ParentPositionNum = Math.Abs(orderCompoundItem.Id.ToInt32())
						});

						orderCompoundItem.SecondaryComponent.Modifiers?.ToList().ForEach(modifier =>
						{
							result.Add(new Product
							{
								Id = Math.Abs(orderCompoundItem.Id.ToInt32() + modifier.Id.ToInt32()),
								Sku = modifier.Product?.Id.ToString(),
								Quantity = modifier.Amount,
								Price = modifier.ResultSum,
								IsModifer = true,
								ParentPositionNum = Math.Abs(orderCompoundItem.Id.ToInt32() + orderCompoundItem.SecondaryComponent.Id.ToInt32())
							});
						});
					}

					orderCompoundItem.CommonModifiers?.ToList().ForEach(modifier =>
					{
						// Common modifiers hang directly on the compound's absolute Id.
						result.Add(new Product
						{
							Id = Math.Abs(orderCompoundItem.Id.ToInt32() + modifier.Id.ToInt32()),
							Sku = modifier.Product?.Id.ToString(),
							Quantity = modifier.Amount,
							Price = modifier.ResultSum,
							IsModifer = true,
							ParentPositionNum = Math.Abs(orderCompoundItem.Id.ToInt32())
						});
					});
				}

				return result;
			})
			.ToArray();
		}
	}
}
