/*
 * Carries order details for JSON: payment and delivery types and source as strings, open and close
 * times, cashier and waiter ids and a points count.
 */
using Newtonsoft.Json;
using System;

namespace Clients.PelnoLorClients.Models
{
    public class OrderAttributes
    {
        [JsonProperty("payment_type")]
        public string PaymentType
        {
            set;
            get;
        }

        [JsonProperty("delivery_type")]
        public string DeliveryType
        {
            set;
            get;
        }

        /// <summary>
        /// Non-nullable, so JSON without this key deserializes it to DateTime.MinValue.
        /// </summary>
        [JsonProperty("open_date_time")]
        public DateTime OpenDateTime
        {
            set;
            get;
        }

        /// <summary>
        /// Read and written under the key "close_sate_time"; nullable, unlike the open time.
        /// </summary>
        [JsonProperty("close_sate_time")]
        public DateTime? CloseDateTime
        {
            set;
            get;
        }

        /// <summary>
        /// These nullable ids, and the points below, stay null when the JSON omits them.
        /// </summary>
        [JsonProperty("cashier_id")]
        public Guid? CashierId
        {
            set;
            get;
        }

        [JsonProperty("waiter_id")]
        public Guid? WaiterId
        {
            set;
            get;
        }

        [JsonProperty("before_total_points")]
        public int? BeforeTotalPoints
        {
            set;
            get;
        }

        [JsonProperty("source")]
        public string Source
        {
            set;
            get;
        }
    }
}
