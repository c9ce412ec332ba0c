/*
 * Contract for looking up a delivery order's integer id by its Guid, with null meaning failure.
 */
using System;

namespace PridaRel.Interfaces
{
    public interface IDeliveryClient {
        int? GetDeliveryCalcId(Guid deliveryOrderId);
    }
}
