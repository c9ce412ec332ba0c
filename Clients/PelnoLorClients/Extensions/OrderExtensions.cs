/*
 * Builds an OrderAttributes summary of an order. The summary holds the payment kind, the delivery
 * type, the origin, the open and close times, the cashier and waiter ids, and the checked-in
 * user's points total. The delivery-order overload casts to IOrder and takes the same path. The
 * private helpers return fallback strings instead of throwing.
 */
using Clients.PelnoLorClients.Models;
using Resto.Front.Api.Data.Orders;
using System;
using System.Linq;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;

namespace Clients.PelnoLorClients.Extensions
{
    public static class OrderExtensions
    {
        public static OrderAttributes GetValueOfOrderAttributes(this IDeliveryOrder order)
        {
            return ((IOrder)order).GetValueOfOrderAttributes();
        }

        public static OrderAttributes GetValueOfOrderAttributes(this IOrder order)
        {
            UserCheckinData userCheckinData = order.GetCheckInData();

            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            return new OrderAttributes
            {
                PaymentType = GetPaymentType(order),
                DeliveryType = GetDeliveryType(order),
                Source = order.OriginName,
                OpenDateTime = order.OpenTime,
                CloseDateTime = order.CloseTime,
                CashierId = order.Cashier?.Id,
                WaiterId = order.Waiter?.Id,
                BeforeTotalPoints = userCheckinData?.TotalPoints,
            };
        }

        /// <summary>Получить тип доставки заказа</summary>
        private static string GetDeliveryType(IOrder order)
        {
            // Orders that are not delivery orders report "Common".
            var deliveryOrder = order as IDeliveryOrder;
            
            if (deliveryOrder == null)
            {
                return "Common";
            }

            string result;
            
            try
            {
                // If reading the service type throws, for example because OrderType is null, the
                // result falls back to "Delivery".
                OrderServiceTypes orderType = ((IOrder)deliveryOrder).OrderType.OrderServiceType;
                result = orderType.ToString();
            }
            catch (Exception)
            {
                result = "Delivery";
            }
            
            return result;
        }

        /// <summary>Получить тип оплаты</summary>
        private static string GetPaymentType(IOrder order)
        {
            try
            {
                // Payments are grouped by kind, giving the distinct kinds present in the order.
                var types = order.Payments.GroupBy(item => item.Type.Kind)
                    .Select(item => item.Key);

                int cnt = types?.Count() ?? 0;

                // Example: two payments of one kind give a count of 1 and that kind's name.
                // Payments of two kinds give "Combined", and an order with no payments gives
                // "None".
                if (cnt == 1)
                {
                    PaymentTypeKind type = types.First();
                    return type.ToString();
                }

                if (cnt > 1)
                {
                    return "Combined";
                }

                return "None";
            }
            catch (Exception)
            {
                // Any exception while reading payments also yields "None".
                return "None";
            }
        }
    }
}
