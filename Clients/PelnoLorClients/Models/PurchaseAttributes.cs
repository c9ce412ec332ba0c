/*
 * Pairs payment and delivery types as Attribute objects with value lists, not the plain strings
 * OrderAttributes uses.
 */
using Newtonsoft.Json;

namespace Clients.PelnoLorClients.Models
{
    public class PurchaseAttributes
    {
        [JsonProperty("payment_type")]
        public Attribute PaymentType
        {
            get;
            set;
        }

        [JsonProperty("delivery_type")]
        public Attribute DeliveryType
        {
            get;
            set;
        }
    }
}
