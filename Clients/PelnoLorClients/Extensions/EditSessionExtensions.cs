/*
 * Extension methods on an edit session that write the result of a loyalty calculation into an
 * order as external payment items, and remove those items again. CalcAndAddPelnoLorDiscount takes
 * a calc response and works out the discount as the sum of the original position prices minus the
 * sum of the new prices. It adds a points payment and a discount payment, each only when its
 * amount is positive, and records both amounts in the order's cache through SetPoints and
 * SetDiscount. ClearPelnoLorDiscount reverses this by deleting every payment of either looked-up
 * type and resetting both cached amounts to zero. ClearPelnoLorGifts deletes the live order items
 * that IsGift reports as gifts.
 */
using System;
using System.Linq;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Models;
using LogManager;
using Ninject;
using NinjectKernel;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;

namespace Clients.PelnoLorClients.Extensions
{
    public static class EditSessionExtensions
    {
        #region Constants

        private const int EmptyFullDiscountValue = 0;

        private const int EmptyDiscountValue = 0;

        private const int EmptyPointsValue = 0;

        private const int DefaultPointsValue = 0;

        #endregion

        /// <summary>Расчет и добавление PelnoLor скидки</summary>
        public static void CalcAndAddPelnoLorDiscount(this IEditSession editSession, IOrder order, ILogger logger, CalcResponce resp,
            decimal points = DefaultPointsValue)
        {
            if (editSession == null)
            {
                throw new ArgumentNullException(nameof(editSession));
            }

            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // Лезем в Ninject за операциями
            IOperationService services = PluginDIController.Kernel.Get<IOperationService>();

            // Only an ok status changes the order; any other status just logs an error and adds
            // nothing.
            if (resp.Status == ResponceStatus.ok)
            {
                // Example: positions priced 100 and 50 with new prices 90 and 50 give totalPrice
                // 150, totalResult 140 and a discount amount of 10.
                decimal totalPrice = resp.Cart.Positions.Select(i => i.Price).Sum();
                decimal totalResult = resp.Cart.Positions.Select(i => i.NewPrice).Sum();

                // If the new prices add up to more than the old ones, the amount is negative and
                // no discount payment is added below.
                decimal calcResultDiscountAmount = totalPrice - totalResult;

                logger.Info($"Старая цена корзины от PelnoLor: {totalPrice}");
                logger.Info($"Новая цена корзины от PelnoLor: {totalResult}");
                logger.Info($"Сумма баллов для подстановки в чек: {points}");
                logger.Info($"Расчетная сумма скидки для подстановки в чек: {calcResultDiscountAmount}");

                // The points payment does not depend on the discount amount, and zero or negative
                // points skip it.
                if (points > decimal.Zero)
                {
                    var paymentType = services.GetPelnoLorPaymentType();
                    // If no payment type named "PelnoLor" exists, paymentType is null and is still
                    // passed to the session.
                    editSession.AddExternalPaymentItem(points, false, new ExternalPaymentItemAdditionalData()
                    {
                        CustomData = Guid.NewGuid().ToString()
                    }, paymentType, order);
                    {
                        logger.Info($"В заказ был добавлен бонусный тип в размере: {points}");

                        // A cache failure is only logged, so the payment already added to the
                        // session stays in place.
                        try
                        {
                            // Добавляем баллы в кэш
                            order.SetPoints(points);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex, "Не удалось добавить бонусные баллы в кэш");
                        }
                    }
                }

                // The discount uses a second payment type, which ClearPelnoLorDiscount also looks
                // up so it can delete the discount later.
                if (calcResultDiscountAmount > decimal.Zero)
                {
                    var discountType = services.GetPelnoLorDiscountPaymentType();
                    editSession.AddExternalPaymentItem(calcResultDiscountAmount, false, new ExternalPaymentItemAdditionalData()
                    {
                        CustomData = Guid.NewGuid().ToString()
                    }, discountType, order);
                    logger.Info($"В заказ была добавлена скидка в размере: {calcResultDiscountAmount}");

                    // As with points, a failed cache write is logged and swallowed after the
                    // payment has been added.
                    try
                    {
                        // Добавляем в кэш
                        order.SetDiscount(calcResultDiscountAmount);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Не удалось добавить скидку в кэш");
                    }
                }
            }
            else
            {
                logger.Error($"Последний расчет для заказа {order?.Number}:{order?.Id} не был произведен успешно! Из-за этого установка корректной суммы баллов не доступна.");
            }
        }

        /// <summary>Удаление всех позиций по PelnoLor бонусу</summary>
        public static void ClearPelnoLorGifts(this IEditSession editSession, IOrder order)
        {
            if (editSession == null)
            {
                throw new ArgumentNullException(nameof(editSession));
            }

            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // ToList takes a snapshot, so the deletes run over a fixed list, and items already
            // marked deleted are skipped.
            order.Items
                .Where(item => !item.Deleted && item.IsGift())
                .ToList()
                .ForEach(item => editSession.DeleteOrderItem(order, item));
        }

        /// <summary>Удаление всех позиций по PelnoLor скидке</summary>
        public static void ClearPelnoLorDiscount(this IEditSession editSession, IOrder order)
        {
            if (editSession == null)
            {
                throw new ArgumentNullException(nameof(editSession));
            }

            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // Лезем в Ninject за операциями
            IOperationService services = PluginDIController.Kernel.Get<IOperationService>();

            // Either type may be null; the ?.Id comparison then matches no payment, so only the
            // types that exist are cleared.
            IPaymentType discountType = services.GetPelnoLorDiscountPaymentType();
            IPaymentType pointsType = services.GetPelnoLorPaymentType();

            // Удаляем типы оплат связанные с PelnoLor
            order.Payments
                .Where(item => item.Type.Id == discountType?.Id || item.Type.Id == pointsType?.Id)
                .ToList()
                .ForEach(item => editSession.DeleteExternalPaymentItem(item, order));


            // Очищаем кэшированные данные
            order.SetPoints(Decimal.Zero);
            // Both cached amounts are reset even when no payment was removed, and GetDiscount
            // reads the stored zero back as 0.
            order.SetDiscount(Decimal.Zero);
        }
    }
}
