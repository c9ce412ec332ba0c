/*
 * A delivery close rule that names one DeliveryStatus, stored under closing_status.
 */
using ConfigManager.Enums;
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class DeliveryStatusCloseRuleConfig : BaseRuleConfig
  {
    [JsonProperty( "closing_status" )]
    public DeliveryStatus ClosingStatus { get; set; }
  }
}
