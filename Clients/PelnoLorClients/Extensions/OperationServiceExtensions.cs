using System;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;

namespace Clients.PelnoLorClients.Extensions
{
    /// <summary>Расширения операций плагина</summary>
    public static class OperationServiceExtensions
    {
        #region Discounts

        /// <summary>
        /// Returns null when no discount type is named "PelnoLor", ignoring case. Callers must
        /// handle null.
        /// </summary>
        public static IDiscountType GetPelnoLorDiscountType(this IOperationService operationService)
        {
            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

            return operationService
                .GetDiscountTypes()
                .FirstOrDefault(i => i.Name.Equals("PelnoLor", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns null when no payment type is named "PelnoLor". The name must match exactly apart
        /// from case.
        /// </summary>
        public static IPaymentType GetPelnoLorPaymentType(this IOperationService operationService)
        {
            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

            return operationService
                .GetPaymentTypes()
                .FirstOrDefault(i => i.Name.Equals("PelnoLor", StringComparison.OrdinalIgnoreCase));
        }

        public static IPaymentType GetPelnoLorDiscountPaymentType(this IOperationService operationService)
        {
            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

            // Either of the two names is accepted, and the first match in GetPaymentTypes order
            // wins.
            return operationService
                .GetPaymentTypes()
                .FirstOrDefault(i => i.Name.Equals("PelnoLorDiscount", StringComparison.OrdinalIgnoreCase) || 
                                     i.Name.Equals("Скидка Norvimex Club", StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
