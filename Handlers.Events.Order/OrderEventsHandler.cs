/*
 * Reports orders closed on this terminal to PelnoLor as purchases, and sends returns and gift
 * deletions when an order is storned. The constructor builds Rx subscriptions on the terminal's
 * order notifications. Open orders that are updated get recalculated. The first Closed update of
 * each order goes through OrderClose to one of the two purchase methods, and storning goes through
 * OnDeleteOrder. Check-in orders also carry the customer's phone and bonus points, and their gift
 * items are sent after the purchase. All subscriptions live in one CompositeDisposable, which an
 * error on the order stream disposes and rebuilds, and which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Clients;
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using ConfigManager;
using ConfigManager.Models;
using LogManager;
using Ninject;
using Newtonsoft.Json;
using NinjectKernel;
using NinjectKernel.Wrappers;
using PluginKernel.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Extensions;

namespace Handlers.Events.Order
{
    /// <summary>
    /// Subscribes to terminal order events on construction and reports closed orders to PelnoLor;
    /// Dispose tears down every subscription.
    /// </summary>
    public sealed class OrderEventsHandler : IOrderEventsHandler, IDisposable
    {
        /// <summary>
        /// Sent as force_complete in every CreatePurchase request built here, for sale and storno
        /// alike.
        /// </summary>
        private const int ForceCompliteDefaultValue = 1;
        
        /// <summary>
        /// Written off as discount points for orders without a check-in, so only check-in orders
        /// spend bonus points.
        /// </summary>
        private const int DiscountPointsWriteoffEmptyValue = 0;

        /// <summary>
        /// Named after the runtime type, so entries read "OrderEventsHandler"; it is set before
        /// Registration because the stream error handler logs through it.
        /// </summary>
        private readonly ILogger Logger;

        /// <summary>
        /// Holds the current set of subscriptions; Registration replaces it with a new set each
        /// time it runs.
        /// </summary>
        private CompositeDisposable _disposable;

        /// <summary>
        /// These getters call the kernel's Get on every access rather than keeping a reference, so
        /// each use gets whatever the binding supplies at that moment.
        /// </summary>
        private INotificationService NotificationService => PluginDIController.Kernel.Get<INotificationService>();
        private IOperationService OperationService => PluginDIController.Kernel.Get<IOperationService>();
        private IPurchaseClient PurchaseClient => ClientsDIController.Kernel.Get<IPurchaseClient>();
        private IGiftClient GiftClient => ClientsDIController.Kernel.Get<IGiftClient>();
        private IPelnoLorConfig PelnoLorConfig => ConfigDIController.Kernel.Get<IPelnoLorConfig>();
        private IPing Ping => PluginDIController.Kernel.Get<IPing>();

        public OrderEventsHandler()
        {
            // Must come before Registration: an error raised while subscribing reaches
            // OnOrderChangedError, which logs through this field.
            Logger = LogDIController.GetLogger(GetType().Name);
            Registration();
        }

        #region Обработчики событий

        /// <summary>
        /// Runs for each order id the closed-order subscription lets through; the result of the
        /// chosen method is discarded here.
        /// </summary>
        public void OrderClose(IOrder order)
        {
            // Exceptions thrown before the purchase methods' own try blocks, such as from
            // GetParent or GetValueOfOrderAttributes, end here and are only logged.
            try
            {
                // An order with no parent is a normal sale; an order with a parent is the storno
                // receipt of a returned order and is reported under its parent's number.
                if (order.GetParent() == null)
                {
                    SetOrderWithPrintedReceipt(order);
                }
                else
                {
                    SetStornedOrderWithPrintedReceipt(order);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Отправка данных о закрываемом заказе в PelnoLor
        /// </summary>
        /// <param name="order">закрываемый заказ</param>
        /// <returns example="purchase_ext_id: "2231768"">Ответ от CreatePurchase</returns>
        public PurchaseResponce SetOrderWithPrintedReceipt(IOrder order)
        {
            // Thrown before the try, so a null order escapes the error-response path below.
            if (order == null) throw new ArgumentNullException(nameof(order));
            // Read outside the try, so a failure here reaches the caller as an exception instead
            // of an error response.
            var attributes = order.GetValueOfOrderAttributes();
            try
            {
                // The payment log runs in its own try, so a payment list that cannot be read or
                // serialized never stops the purchase from being sent.
                try
                {
                    // Each payment becomes an object with its type name and sum, for example
                    // [{"name": "Cash", "sum": 500}], and is logged as indented JSON.
                    var payments = order.Payments
                        ?.Select(item => new
                        {
                            name = item.Type?.Name,
                            sum = item.Sum
                        })
                        .ToJson(Formatting.Indented);
                    Logger.Info($"Оплаты добавленные в созданный в PelnoLor заказ {order?.Number}:{order?.Id}: {payments}");
                }
                catch (Exception e)
                {
                    Logger.Error(e, $"Не удалось получить добавленные в созданный в PelnoLor заказ {order?.Number}:{order?.Id} оплаты.");
                }
                // Check-in decides the request shape: with a check-in the customer's phone is
                // passed as user id and the order's points are cast to int and written off;
                // without one the points are 0 and no user id is sent.
                if (order.IsCheckIn())
                {
                    // An exception thrown by SendGifts after the purchase is created also lands in
                    // the catch below, so the caller gets an error response even though the
                    // purchase exists.
                    var response = PurchaseClient.CreatePurchase(
                        new Dictionary<CreatePurchaseParam, object>
                        {
                            {CreatePurchaseParam.order_num, order.GetOrderNumForPelnoLor()},
                            {CreatePurchaseParam.promocodes, new[] {order.GetPromocode()}},
                            {CreatePurchaseParam.discount_points_writeoff, (int) order.GetPoints()}, //< при чек-ине начисляем на все бонусы салйплей
                            {CreatePurchaseParam.cart, order.Items.GetCart()},
                            {CreatePurchaseParam.force_complete, ForceCompliteDefaultValue},
                            {CreatePurchaseParam.attrs, attributes}
                        }, new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, order.GetCheckInData()?.UserPhone));
                    // Gifts are sent only after CreatePurchase has created the purchase, because
                    // SetGift refers to it through the same purchase_ext_id.
                    if (response?.Status == ResponceStatus.ok) SendGifts(order);
                    return response;
                }
                // Orders without a check-in send no user id and never trigger SendGifts.
                return PurchaseClient.CreatePurchase(
                    new Dictionary<CreatePurchaseParam, object>
                    {
                        {CreatePurchaseParam.order_num, order.GetOrderNumForPelnoLor()},
                        {CreatePurchaseParam.promocodes, new[] {order.GetPromocode()}},
                        {CreatePurchaseParam.discount_points_writeoff, DiscountPointsWriteoffEmptyValue},
                        {CreatePurchaseParam.cart, order.Items.GetCart()},
                        {CreatePurchaseParam.force_complete, ForceCompliteDefaultValue},
                        {CreatePurchaseParam.attrs, attributes}
                    });
            }
            catch (Exception e)
            {
                // Failures are turned into an error response carrying the exception message, so
                // callers check Status instead of catching.
                Logger?.Error(e, e.Message);
                return new PurchaseResponce
                {
                    Status = ResponceStatus.error,
                    Message = e.Message
                };
            }
        }
        
        #endregion
        #region Хелперы
        /// <summary>
        /// Обработчик закрытия сторно чека, возникающий при возврате заказа, который уже отправлялся в PelnoLor
        /// </summary>
        /// <param name="order">возвращаемый заказ</param>
        /// <returns></returns>
        public PurchaseResponce SetStornedOrderWithPrintedReceipt(IOrder order)
        {
            // As for sales, a null order throws before the try, and attributes are read outside
            // it.
            if (order == null) throw new ArgumentNullException(nameof(order));
            var attributes = order.GetValueOfOrderAttributes();
            try
            {
                if (order.IsCheckIn())
                {
                    // The purchase number is the order number and GUID joined by " / ", for
                    // example "15 / 3f2a…", not the GetOrderNumForPelnoLor value used for sales.
                    var response = PurchaseClient.CreatePurchase(
                        new Dictionary<CreatePurchaseParam, object>
                        {
                            {
                                CreatePurchaseParam.order_num,
                                $"{order.GetNumber()} / {order.GetGuid()}"
                            },
                            {CreatePurchaseParam.promocodes, new[] {order.GetPromocode()}},
                            {CreatePurchaseParam.discount_points_writeoff, (int) order.GetPoints()}, //<<при чек-ине начисляем на все бонусы салйплей
                            {CreatePurchaseParam.cart, order.Items.GetCart()},
                            {CreatePurchaseParam.force_complete, ForceCompliteDefaultValue},
                            {CreatePurchaseParam.attrs, attributes}
                        }, new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, order.GetCheckInData()?.UserPhone));
                    // Unlike the sale path, gifts are sent here whatever status the response has.
                    SendGifts(order);
                    return response;
                }
                // Without a check-in, the storno purchase writes off 0 points and sends no user id
                // or gifts.
                return PurchaseClient.CreatePurchase(
                    new Dictionary<CreatePurchaseParam, object>
                    {
                        {
                            CreatePurchaseParam.order_num,
                            $"{order.GetNumber()} / {order.GetGuid()}"
                        },
                        {CreatePurchaseParam.promocodes, new[] {order.GetPromocode()}},
                        {CreatePurchaseParam.discount_points_writeoff, DiscountPointsWriteoffEmptyValue},
                        {CreatePurchaseParam.cart, order.Items.GetCart()},
                        {CreatePurchaseParam.force_complete, ForceCompliteDefaultValue},
                        {CreatePurchaseParam.attrs, attributes}
                    });
            }
            catch (Exception e)
            {
                Logger?.Error(e, e.Message);
                return new PurchaseResponce
                {
                    Status = ResponceStatus.error,
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// Called from the constructor and again from OnOrderChangedError; each call builds a
        /// complete new set of subscriptions.
        /// </summary>
        private void Registration()
        {
            // Every subscription is added here first and published to _disposable at the end, so a
            // single Dispose releases all of them.
            var subscriptions = new CompositeDisposable();

            // Its OnNext does nothing. It exists to attach OnOrderChangedError, since none of the
            // other order subscriptions has an error handler.
            subscriptions.Add(NotificationService.OrderChanged
                .Where(e => e.Entity.IsSavedOnCurrentTerminal())
                .Where(e => !(e.Entity is IDeliveryOrder))
                .Select(e => e.Entity)
                .Subscribe(order =>
                    {
                    },
                    OnOrderChangedError)
            );
            // Open orders on this terminal, other than delivery orders, are recalculated on each
            // update.
            subscriptions.Add(NotificationService.OrderChanged
                .Where(e => e.Entity.IsSavedOnCurrentTerminal())
                .Where(e => !(e.Entity is IDeliveryOrder))
                .Where(e => e.EventType == EntityEventType.Updated)
                .Where(e => e.Entity.Status != OrderStatus.Closed)
                .Select(e => e.Entity)
                .Subscribe(order =>
                    {
                        // A failed calculation is logged by DoCalcAndAdd and caught here, so it
                        // does not end this subscription.
                        try
                        {
                            // The empty catch keeps one order's failed calculation from reaching
                            // the notification stream.
                            order.DoCalcAndAdd();
                        }
                        catch (Exception)
                        {
                        }
                    }
                )
            );
            // A closed order is reported once, on its first Updated event with the status Closed.
            subscriptions.Add(NotificationService.OrderChanged
                .Where(e => e.Entity.IsSavedOnCurrentTerminal())
                .Where(e => !(e.Entity is IDeliveryOrder))
                .Where(e => e.EventType == EntityEventType.Updated)
                .Where(e => e.Entity.Status == OrderStatus.Closed)
                .Select(e => e.Entity)
                .Distinct(order => order.Id)
                .Subscribe(OrderClose)
            );
            // Storning is handled through a separate notification, not through OrderChanged.
            subscriptions.Add(NotificationService.SubscribeOnOrderStorning(OnDeleteOrder));

            _disposable = subscriptions;
        }
        /// <summary>
        /// Обработчик возврата заказа
        /// </summary>
        /// <param name="order">возвращаемый заказ</param>
        private void OnDeleteOrder(IOrder order)
        {
            // Gifts are cancelled before the remaining items are returned, and each group is sent
            // only when it is non-empty.
            try
            {
                // Kept so that the storno receipt of this order finds it as its parent.
                order.SaveAsStorned();
                // Both lists are built from the same order.Items, split by IsGift, so every item
                // lands in exactly one group.
                var giftItems = order.Items
                    .Where(item => item.IsGift())
                    .ToList();
                if (giftItems.Any()) DeleteOrderGifts(order, giftItems);
                var orderItems = order.Items
                    .Where(item => !item.IsGift())
                    .ToList();
                if (orderItems.Any()) DeleteOrderItems(order, orderItems);
            }
            catch (Exception e)
            {
                Logger.Error(e,
                    "Error: " + e.Message);
            }
        }
        /// <summary>
        /// Обработчик возврата подарочного продукта
        /// </summary>
        /// <param name="order">Возвращаемый заказ</param>
        /// <param name="orderRootItems">Активные подарочные продукты</param>
        private void DeleteOrderGifts(IOrder order, IReadOnlyCollection<IOrderRootItem> orderRootItems)
        {
            // Each gift is deleted in its own try, so one failed request is logged and the
            // remaining gifts are still sent.
            try
            {
                orderRootItems
                    .Select(i => i as IOrderProductItem)
                    .ToList()
                    .ForEach(delegate(IOrderProductItem i)
                    {
                        try
                        {
                            // The gift is identified by its product id, and the purchase by the
                            // same number used when the sale was reported.
                            GiftClient.DeleteGift(
                                new Dictionary<DeleteGiftParam, object>
                                {
                                    {
                                        DeleteGiftParam.gift_id,
                                        i.Product.Id
                                    },
                                    {
                                        DeleteGiftParam.order_num,
                                        order.GetOrderNumForPelnoLor()
                                    }
                                });
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e,
                                e.Message);
                        }
                    });
            }
            catch (Exception e)
            {
                Logger.Error(e,
                    "Error: " + e.Message);
            }
        }
        /// <summary>
        /// Отправка запроса на возврат заказа
        /// </summary>
        /// <param name="order">Возвращаемый заказ</param>
        /// <param name="orderRootItems">Возвращаемые, но ещё не возращённые позиции</param>
        /// <param name="deletionMethod">Комментарий к возврату</param>
        private void DeleteOrderItems(IOrder order, IReadOnlyCollection<IOrderRootItem> orderRootItems, IDeletionMethod deletionMethod = null)
        {
            // The item id converted to int is the dictionary key, so two items with the same id
            // make ToDictionary throw; the catch then logs it and no return is sent.
            try
            {
                // All returned product items go in a single ReturnPurchase call under the purchase
                // number used when the order was closed; other lines are left out.
                PurchaseClient.ReturnPurchase(order.GetOrderNumForPelnoLor(),
                    orderRootItems
                        .OfType<IOrderProductItem>()
                        .ToDictionary(
                            item => item.Id.ToInt32(), 
                            item => new ReturnPosition
                            {
                                Quantity = (double) item.Amount,
                                Reason = deletionMethod?.Comment ?? "Возврат средств"
                            }
                        )
                    );
            }
            catch (Exception e)
            {
                Logger.Error(e,
                    "Error: " + e.Message);
            }
        }

        /// <summary>
        /// Called after a check-in purchase for both sales and storno receipts, and it reads the
        /// same check-in phone as the purchase.
        /// </summary>
        private void SendGifts(IOrder order)
        {
            // Deleted items and gifts already marked given are skipped, so calling this again for
            // the same order only sends the gifts still outstanding.
            order.Items
                .Where(item => !item.Deleted && item.IsGift() && !item.IsGiven())
                .Select(item => item as IOrderProductItem)
                .ToList()
                .ForEach(item =>
                {
                    // An exception from SetGift or Ping stops the ForEach, leaving later gifts
                    // unsent and unmarked, and passes to the caller's catch.
                    var response = GiftClient.SetGift(
                        new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, order.GetCheckInData()?.UserPhone),
                        new Dictionary<SetGiftParam, object>
                        {
                            {
                                SetGiftParam.gift_id,
                                item.Product.Id
                            },
                            {
                                SetGiftParam.order_num,
                                order.GetOrderNumForPelnoLor()
                            }
                        }
                    );
                    // A gift is also marked given when the request fails but the server answers
                    // ping, so its refusal is final; a given gift is never sent again.
                    if (response?.Status == ResponceStatus.ok ||
                        Ping.Send(PelnoLorConfig.Server).Status == IPStatus.Success)
                    {
                        // The server is pinged only when the response is not ok, because ||
                        // short-circuits.
                        item.SetGiven();
                        Logger?.Info($"Gift '{item.Id}' in order '{order.Id}' is given");
                    }
                }
                );
        }

        #endregion
        
        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // The null check covers a Dispose call before Registration has stored any
            // subscriptions.
            _disposable?.Dispose();
        }

        #endregion
        
        #region Reactive аксэссоры

        /// <summary>
        /// Восстановление реактивного подключения
        /// </summary>
        /// <param name="exception"></param>
        public void OnOrderChangedError(Exception exception)
        {
            // Runs when the first order subscription's stream fails; by then that subscription has
            // already ended.
            Logger.Error(exception, exception?.Message);
            // Disposing the old set first keeps the surviving subscriptions from running next to
            // their replacements, which would recalculate and report orders twice.
            _disposable?.Dispose();
            // The rebuilt set starts a new Distinct filter and a new error handler, so this
            // recovery can happen again on later errors.
            Registration();
        }
        #endregion
    }
}
