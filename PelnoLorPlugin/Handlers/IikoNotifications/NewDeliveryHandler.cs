/*
 * Watches delivery-order change notifications and creates a purchase for a delivery when its
 * origin is EVO and the Norvimex client returns a calculation id for it. The constructor first
 * seeds the handled-id list from existing delivery orders. It then looks up a token for the host
 * terminals group, stores it with the API URL in the injected client config, checks it, and
 * finally subscribes. The handler adds each delivery id to that list whether it creates a
 * purchase, skips the order or fails, so later changes to that delivery are filtered out before
 * they reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogManager;
using Resto.Front.Api;
using System.Reactive.Linq;
using PridaRel.Clients;
using PridaRel.Models;
using Ninject;
using Clients;
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using PelnoLorPlugin.Extensions;
using PelnoLorPlugin.Helpers;
using NorvimexClient = PridaRel.Clients.DeliveryClient;
using Enums = Clients.PelnoLorClients.Enums;

namespace PelnoLorPlugin.Handlers.IikoNotifications
{
    public class NewDeliveryHandler : IDisposable
    {
        /// <summary>
        /// Holds the ids of deliveries already handled or present at start-up. The subscription
        /// filter reads it and the handler appends to it; nothing removes entries.
        /// </summary>
        private readonly List<Guid> SendedOrderIds;
        private readonly IDisposable subscription;
        private readonly ILogger Logger;
        private readonly INorvimexClientConfig NorvimexClientConfig;
        /// <summary>
        /// Resolved from the kernel on every access rather than held in a field.
        /// </summary>
        private IPurchaseClient PurchaseClient => ClientsDIController.Kernel.Get<IPurchaseClient>();

        internal NewDeliveryHandler()
        {
            // Seeds the list with the delivery ids of delivery orders that already exist at
            // start-up, so orders seen before start-up are not sent again.
            SendedOrderIds = PluginContext.Operations.GetOrders().OfType<Resto.Front.Api.Data.Orders.IDeliveryOrder>().Select(item => item.DeliveryId).ToList();
            Logger = LogManager.LogDIController.GetLogger("NewDeliveryHandler");
            var cyvorixAuthorizationHelper = new CyvorixAuthorizationHelper();
            // Null when the decoded table has no entry for this host terminals group. In that case
            // the config keeps its existing token and URL and no check runs.
            var authorizationToken = cyvorixAuthorizationHelper.TryGetAuthenticationToken();
            Logger.Info($"Authorization token found: {authorizationToken != null}");
            Logger.Info($"HostTerminalsGroupID: {PluginContext.Operations.GetHostTerminalsGroup().Id}");

            NorvimexClientConfig = ConfigManager.ConfigDIController.Kernel.Get<INorvimexClientConfig>();
            if (authorizationToken != null)
            {
                NorvimexClientConfig.AccessToken = authorizationToken;
                NorvimexClientConfig.ApiUrl = CyvorixAuthorizationHelper.ApiUrl;
                var checkTokenResult = CyvorixAuthorizationHelper.CheckToken(NorvimexClientConfig, Logger);
                Logger.Info($"Check Token result: {checkTokenResult.StatusCode}");
                // Only a NotFound status counts as a working token. Any other status, success
                // included, is logged as an error, and start-up continues either way.
                if (checkTokenResult.StatusCode != System.Net.HttpStatusCode.NotFound)
                {
                    Logger.GetSerilogLogger().Error("Incorrect token {@RestResponse}", checkTokenResult);
                }
            }

            // Filtering here means change events for a delivery already in SendedOrderIds never
            // reach the handler.
            subscription = PluginContext.Notifications.DeliveryOrderChanged
                .Where(item => !SendedOrderIds.Contains(item.Entity.DeliveryId)).Subscribe(DeliveryOrderChangedHandle);
        }

        private void DeliveryOrderChangedHandle(Resto.Front.Api.Data.Common.EntityChangedEventArgs<Resto.Front.Api.Data.Orders.IDeliveryOrder> arg)
        {
            try
            {
                Logger.GetSerilogLogger().Information("DeliveryOrderChanged: {@Order}", arg.Entity);
                // Deliveries from other origins do nothing here, but the finally block still marks
                // them handled, so they are not examined again.
                if (arg.Entity.IsNorvimexDelivery())
                {
                    var norvimexClient = new NorvimexClient(Logger.GetSerilogLogger(), NorvimexClientConfig);
                    // A null calculation id skips purchase creation, and the delivery is still
                    // marked handled.
                    var deliveryCalc = norvimexClient.GetDeliveryCalcId(arg.Entity.DeliveryId);
                    if (deliveryCalc != null)
                    {
                        var orderAttributes = arg.Entity.GetValueOfOrderAttributes();
                        PurchaseResponce purchaseResponse = null;
                        // Takes the main phone and strips plus signs, so "+15550100" becomes
                        // "15550100". Any null along the chain gives null.
                        string phone = arg.Entity.Client?.Phones?.FirstOrDefault(x => x.IsMain)?.Value?.Replace("+", "");
                        // Both branches send the same purchase parameters. Without a usable phone
                        // no user identifier is sent; otherwise the phone goes as user_phone.
                        // order_num joins the order number and delivery id as "Number /
                        // DeliveryId".
                        if (string.IsNullOrWhiteSpace(phone))
                        {
                            purchaseResponse = PurchaseClient.CreatePurchase(new Dictionary<Enums.CreatePurchaseParam, object>
                            {
                                { Enums.CreatePurchaseParam.order_num, $"{arg.Entity.Number} / {arg.Entity.DeliveryId}" },
                                { Enums.CreatePurchaseParam.cart_id, deliveryCalc },
                                { Enums.CreatePurchaseParam.force_complete, 1 },
                                { Enums.CreatePurchaseParam.attrs, orderAttributes },
                            });
                        }
                        else
                        {
                            purchaseResponse = PurchaseClient.CreatePurchase(new Dictionary<Enums.CreatePurchaseParam, object>()
                            {
                                { Enums.CreatePurchaseParam.order_num, $"{arg.Entity.Number} / {arg.Entity.DeliveryId}" },
                                { Enums.CreatePurchaseParam.cart_id, deliveryCalc },
                                { Enums.CreatePurchaseParam.force_complete, 1 },
                                { Enums.CreatePurchaseParam.attrs, orderAttributes },
                            }, new KeyValuePair<Enums.UserIdParam, object>(Enums.UserIdParam.user_phone, phone));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed here so they do not propagate back into the
                // notification stream.
                Logger.Error(e, e.Message);
            }
            finally
            {
                // Runs after success, skip or exception alike, so a failed delivery is not retried
                // by this handler.
                SendedOrderIds.Add(arg.Entity.DeliveryId);
            }
        }

        public void Dispose()
        {
            // Stops further notifications. The handled-id list is left unchanged.
            subscription.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
