using Resto.Front.Api.Data.Orders;

namespace Clients.PelnoLorClients.Extensions
{
	/// <summary>
	/// Typed overloads that forward to the IOrderRootItem versions, so gift state lives in one
	/// cache region.
	/// </summary>
	public static class OrderProductItemGiftExtensions
	{
		/// <summary>
		/// пометить как выданный
		/// </summary>
		public static void SetGiven(this IOrderProductItem rootItem)
		{
			OrderRootItemGiftExtensions.SetGiven(rootItem);
		}

		/// <summary>
		/// пометить как не выданный
		/// </summary>
		public static void SetUnGiven(this IOrderProductItem rootItem)
		{
			OrderRootItemGiftExtensions.SetUnGiven(rootItem);
		}

		/// <summary>
		/// проверка является ли оно подарком
		/// </summary>
		public static bool IsGift(this IOrderProductItem rootItem)
		{
			return OrderRootItemGiftExtensions.IsGift(rootItem);
		}

		/// <summary>
		/// проверка является ли подарком уже выданый
		/// </summary>
		public static bool IsGiven(this IOrderProductItem rootItem)
		{
			return OrderRootItemGiftExtensions.IsGiven(rootItem);
		}
	}
}
