/*
 * Carries discount-type settings as plain settable properties, so code can build its own
 * IDiscountType without getting one from the front API. Every property simply holds whatever the
 * caller assigns, and none of them validates or derives a value.
 */
using Resto.Front.Api.Data.Orders;
using System;

namespace NinjectKernel.Modules.Models;

internal class DiscountType : Resto.Front.Api.Data.Orders.IDiscountType
{
    public string Name { get; set; }
    public bool Deleted { get; set; }
    public bool IsActive { get; set; }
    public bool IsAutomatic { get; set; }
    public bool CanApplyManually { get; set; }
    public bool CanApplyByCardNumber { get; set; }
    public bool DiscountByFlexibleSum { get; set; }
    public bool CanApplyByDiscountCard { get; set; }
    public Guid Id { get; set; }
    public bool CanApplySelectively { get; set; }
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        throw new System.NotImplementedException();
    }
}
