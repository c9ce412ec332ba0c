/*
 * Order record read from the orders route; the delivery client uses only its Id and returns it as
 * the delivery calc id. Each property maps to a snake_case JSON key. CheckinStatus stays a raw
 * string, while CheckinService is parsed into its enum.
 */
using PridaRel.Enums;
using Newtonsoft.Json;
using System;

namespace PridaRel.Models
{
    public class NorvimexOrder
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("iiko_id")]
        public string IikoId { get; set; }

        [JsonProperty("checked_in")]
        public bool CheckedIn { get; set; }

        [JsonProperty("checkin_id")]
        public string CheckinId { get; set; }

        [JsonProperty("checked_in_at")]
        public DateTime CheckedInAt { get; set; }

        [JsonProperty("checkin_status")]
        public string CheckinStatus { get; set; }

        [JsonProperty("checkin_service")]
        public CheckinService CheckinService { get; set; }

        [JsonProperty("checkin_payload")]
        public object CheckinPayload { get; set; }
    }
}
