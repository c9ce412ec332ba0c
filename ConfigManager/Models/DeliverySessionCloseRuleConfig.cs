/*
 * Flags choosing which delivery states, on the way or delivered, this rule closes. The delivery
 * time rule inherits both flags.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class DeliverySessionCloseRuleConfig : BaseRuleConfig
  {
    [JsonProperty( "is_closing_on_way_status" )]
    public bool IsClosingOnWayStatus { get; set; }

    [JsonProperty( "is_closing_delivered_status" )]
    public bool IsClosingDeliveredStatus { get; set; }
  }
}
