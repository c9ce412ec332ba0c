/*
 * Defines what an order-event handler must offer: a way to report order-change errors, and
 * submission of orders with printed receipts, both ordinary and storned.
 */
using Resto.Front.Api.Data.Orders;

namespace Handlers.Events.Order
{
    public interface IOrderEventsHandler
    {
        /// <summary>
        /// Takes the exception raised while an order change was being handled.
        /// </summary>
        void OnOrderChangedError(System.Exception exception);
        /// <summary>
        /// Returns the purchase response for the given order.
        /// </summary>
        Clients.PelnoLorClients.Models.PurchaseResponce SetOrderWithPrintedReceipt(IOrder order);
        Clients.PelnoLorClients.Models.PurchaseResponce SetStornedOrderWithPrintedReceipt(IOrder order);
    }
}
