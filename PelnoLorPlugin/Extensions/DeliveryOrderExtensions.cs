/*
 * Reports whether a delivery order's origin name equals "EVO" after upper-casing. A null order or
 * null origin gives false.
 */
using System;
using Resto.Front.Api.Data.Orders;

namespace PelnoLorPlugin.Extensions
{
    public static class DeliveryOrderExtensions
    {
        public static bool IsNorvimexDelivery(this IDeliveryOrder deliveryOrder)
        {
            return deliveryOrder?.OriginName?.ToUpper() == "EVO";
        }
    }
}
