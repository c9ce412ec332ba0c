/*
 * Flags choosing which self-delivery states, cooking or cooked, this rule closes. The
 * self-delivery time rule inherits both flags.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class SelfDeliverySessionCloseRuleConfig : BaseRuleConfig
  {
    [JsonProperty( "is_closing_cooking_status" )]
    public bool IsClosingCookingStatus { get; set; }

    [JsonProperty( "is_closing_cooked_status" )]
    public bool IsClosingCookedStatus { get; set; }
  }
}
