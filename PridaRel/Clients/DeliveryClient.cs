using RestSharp;
using PridaRel.Enums;
using PridaRel.Extensions;
using PridaRel.Interfaces;
using PridaRel.Base;
using PridaRel.Models;
using Serilog;
using System;

namespace PridaRel.Clients
{
    public class DeliveryClient : DeliveryClientBase, IDeliveryClient
    {
        /// <summary>
        /// The order id goes into the path, formatted from the Guid's default string form.
        /// </summary>
        private readonly string OrderRoute = "/orders/{0}";

        public DeliveryClient(ILogger logger, INorvimexClientConfig norvimexClientConfig) : base(logger, norvimexClientConfig)
        {
        }

        /// <summary>
        /// Получить идентификатор заказа в сервисе доставки
        /// </summary>
        /// <param name="deliveryOrderId">Id заказа</param>
        /// <returns>Идентификатор заказа или null при ошибке</returns>
        public int? GetDeliveryCalcId(Guid deliveryOrderId)
        {
            try {
                var response = RestClient.Execute<NorvimexOrder>(new RestRequest()
                {
                    Resource = string.Format(OrderRoute, deliveryOrderId),
                    Method = Method.Get
                }, Logger);
                // A failed call (its error body may still deserialize) or a body that did not
                // deserialize is an error; the raw content goes into the message.
                if(!response.IsSuccessful || response.Data == null)
                    throw new InvalidOperationException("От серверва получен не корректный ответ: " + response?.Content);
                return response.Data.Id;
            } catch(Exception exception) {
                // The Execute extension has already logged the request, so this entry adds only
                // the failure reason.
                Logger.Error(exception, exception.Message);
                return null;
            }
        }
    }
}
