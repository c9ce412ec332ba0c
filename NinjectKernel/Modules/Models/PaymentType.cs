/*
 * Carries payment-type settings as plain settable properties that implement IPaymentType.
 * DiscountType can reference any IDiscountType, such as the DiscountType model beside this class.
 */
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using System.Runtime.Serialization;

namespace NinjectKernel.Modules.Models;

internal class PaymentType : IPaymentType
{
    public string Name { get; set; }
    public bool IsCombinable { get; set; }
    /// <summary>
    /// Kind holds whatever PaymentTypeKind the caller assigns, and nothing here keeps it consistent
    /// with the boolean flags.
    /// </summary>
    public PaymentTypeKind Kind { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsHidden { get; set; }
    public bool CanDisplayChange { get; set; }
    public IDiscountType DiscountType { get; set; }
    public bool CanBeExternalProcessed { get; set; }
    public bool OpenCashDrawerOnPay { get; set; }
    public System.Guid Id { get; set; }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new System.NotImplementedException();
    }
}
