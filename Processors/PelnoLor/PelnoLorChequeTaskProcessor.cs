/*
 * Adds a loyalty summary to the end of printed cheques for non-delivery orders. It draws on the
 * order's calculation data and check-in data, read through the PelnoLor client extensions.
 * BeforeDoCheckAction assembles one XML markup document from up to four sections: text blocks,
 * gifts, discounts and bonus balance. It returns that document as the after-cheque content, and
 * any failure yields an empty result. The other lifecycle hooks do nothing. Register creates an
 * instance and hands it to the operation service resolved from the plugin kernel.
 */
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using LogManager;
using Ninject;
using NinjectKernel;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Print;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices.ChequeTaskProcessor;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Enums = Clients.PelnoLorClients.Enums;

namespace Processors.PelnoLor
{
    public sealed class PelnoLorChequeTaskProcessor : MarshalByRefObject, IChequeTaskProcessor
    {
        /// <summary>
        /// Returning null gives this remoting object an unlimited lifetime lease, so it is not
        /// disconnected while the front end still holds it.
        /// </summary>
        public override object InitializeLifetimeService() => null;
        private readonly ILogger Logger;

        /// <summary>
        /// Resolved from the plugin kernel on every access rather than cached.
        /// </summary>
        private IOperationService OperationService => PluginDIController.Kernel.Get<IOperationService>();
        public PelnoLorChequeTaskProcessor()
        {
            Logger = LogDIController.GetLogger("PelnoLorChequeTaskProcessor");
        }

        public void AfterDoCheckAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IViewManager viewManager) { }

        public void AfterPayIn
        (ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager) { }

        public void AfterPayOut(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager) { }

        public void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager) { }

        public void AfterZReport(ICashRegisterInfo device, PostResult result, IUser authUser, IViewManager viewManager) { }

        public void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager) { }

        public void BeforeZReport(ICashRegisterInfo device, decimal cashRest, IUser authUser, IViewManager viewManager) { }

        public BeforeDoCheckActionResult BeforeDoCheckAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager)
        {
            try
            {
                // Cheques without an order id get an empty result, meaning no extra document is
                // appended.
                if (chequeTask?.OrderId == null)
                {
                    return new BeforeDoCheckActionResult();
                }

                var order = OperationService.GetOrderById(chequeTask.OrderId.Value);

                // Delivery orders are skipped entirely.
                if (order is IDeliveryOrder)
                {
                    return new BeforeDoCheckActionResult();
                }

                Logger.Info($"{nameof(BeforeDoCheckAction)} device {device?.Id}");

                var calc = order.GetCalcData();


                // Without calculation data, or with a non-ok status, nothing is printed, even if
                // gifts or bonuses exist.
                if (calc == null || calc.Status != Enums.ResponceStatus.ok)
                {
                    return new BeforeDoCheckActionResult();
                }
                // Root element that collects every section below, in order; each section starts
                // with a "line" separator.
                XElement afterCheque = new XElement("left");
                if (calc.Cart.TextBlocks.Any())
                {
                    afterCheque.Add(new XElement("line"));
                    afterCheque.Add(new XElement("left", "Подробнее о заказе:"));
                    calc.Cart.TextBlocks
                        .Select((text, index) => new { text, index })
                        .ToList()
                        .ForEach(item =>
                        {
                            var text = item.text.Value;
                            afterCheque.Add(new XElement("left", text));
                            // A "np" element goes between blocks but not after the last one, so
                            // three blocks give left, np, left, np, left.
                            if (calc.Cart.TextBlocks.Count != item.index + 1)
                            {
                                afterCheque.Add(new XElement("np"));
                            }
                        });
                }

                // Non-product items become null through the cast and are dropped. A product counts
                // as a gift when it is both given and a gift, or when its result sum is zero or
                // negative.
                var goods = order.Items
                .Select(i => i as IOrderProductItem)
                .Where(i => i != null && ((i.IsGiven() && i.IsGift()) || i.ResultSum <= 0));

                if (goods.Any())
                {
                    afterCheque.Add(new XElement("line"));
                    afterCheque.Add(new XElement("left", "Подарки:"));
                    goods.ToList().ForEach(item =>
                    {
                        afterCheque.Add(new XElement("left", " " + item.Product.Name));
                    });
                }

                var discount = order.GetDiscount();
                // The cast drops any fractional part, so 12.7 points are printed and counted as
                // 12.
                var points = (int)order.GetPoints();
                // For example, a discount of 150.5 and 100 points give a total of 250.5, printed
                // as "-250.50".
                var totalDiscount = discount + points;

                if (totalDiscount > 0)
                {
                    afterCheque.Add(new XElement("line"));

                    if (points > 0)
                    {
                        afterCheque.Add(new XElement("pair", new XAttribute("left", "Списано бонусов:"), new XAttribute("right", $"-{points}")));
                    }

                    if (discount > 0)
                    {
                        afterCheque.Add(new XElement("pair", new XAttribute("left", "Скидка по акциям:"), new XAttribute("right", $"-{discount:0.00}")));

                        // Lists each position whose new price is below its price; for example, a
                        // price of 300 and a new price of 250 print "-50.00".
                        calc.Cart.Positions
                        .Where(item => item.Price - item.NewPrice > 0)
                        .ToList()
                        .ForEach(item =>
                        {
                            var positionDiscount = item.Price - item.NewPrice;
                            var name = "";
                            try
                            {
                                // If the SKU is not a valid Guid, or no product matches, the
                                // exception is logged and the name stays empty while the line is
                                // still printed.
                                name = OperationService.GetAllProducts().FirstOrDefault(itemProduct => itemProduct.Id == Guid.Parse(item.Product.Sku)).Name;
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e, e.Message);
                            }

                            afterCheque.Add(new XElement("pair", new XAttribute("left", $" {name}"), new XAttribute("right", $"-{positionDiscount:0.00}")));
                        });
                    }

                    afterCheque.Add(new XElement("line"));
                    afterCheque.Add(new XElement("pair", new XAttribute("left", "Итого скидка:"), new XAttribute("right", $"-{totalDiscount:0.00}")));
                }
                // The balance section appears only when check-in data exists for the order.
                var userInfo = order.GetCheckInData();

                if (userInfo != null)
                {
                    afterCheque.Add(new XElement("line"));
                    afterCheque.Add(new XElement("pair", new XAttribute("left", "Бонусов (до операции):"), new XAttribute("right", userInfo.TotalPoints.ToString())));
                    afterCheque.Add(new XElement("pair", new XAttribute("left", "Накоплено бонусов:"), new XAttribute("right", calc.Cart.TotalPoints.ToString())));
                    afterCheque.Add(new XElement("pair", new XAttribute("left", "Списано бонусов:"), new XAttribute("right", points.ToString())));
                    afterCheque.Add(new XElement("line"));
                    // For example, 500 points before, 100 spent and 30 accrued give 430 after the
                    // operation.
                    var afterTotalPoints = userInfo.TotalPoints - points + calc.Cart.TotalPoints;
                    afterCheque.Add(new XElement("pair", new XAttribute("left", "Бонусов (после операции):"), new XAttribute("right", afterTotalPoints.ToString())));
                }

                // The whole markup is returned as a single document.
                return new BeforeDoCheckActionResult
                {
                    AfterCheque = new List<Document> { new Document { Markup = afterCheque } }
                };
            }
            catch (Exception e)
            {
                // Any error is logged, and an empty result is returned instead of the exception
                // propagating.
                Logger.Error(e, e.Message);

                return new BeforeDoCheckActionResult();
            }
        }

        /// <summary>
        /// Returns the registration handle, or null when registration throws for any reason,
        /// including a license restriction; callers must handle null.
        /// </summary>
        public static IDisposable Register()
        {
            var logger = LogDIController.GetLogger("PelnoLorChequeTaskProcessor");

            var operationService = PluginDIController.Kernel.Get<IOperationService>();

            IDisposable result = null;
            try
            {
                result = operationService.RegisterChequeTaskProcessor(new PelnoLorChequeTaskProcessor());
                logger.Info("PelnoLorChequeTaskProcessor was registered.");
            }
            catch (LicenseRestrictionException e)
            {
                logger.Error(e, e.Message);
            }
            catch (Exception e)
            {
                logger.Error(e, e.Message);
            }

            return result;
        }
    }
}
