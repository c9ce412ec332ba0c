/*
 * A self-delivery close rule that names one SelfDeliveryStatus under closing_status, set to
 * Cooking in a new file.
 */
using ConfigManager.Enums;
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class SelfDeliveryStatusCloseRuleConfig : BaseRuleConfig
  {
    [JsonProperty( "closing_status" )]
    public SelfDeliveryStatus ClosingStatus { get; set; }
  }
}
