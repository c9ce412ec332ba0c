/*
 * Concrete settings object read from and written to config.json. Each JsonProperty name is the key
 * used in that file. If a name is changed, files with the old key still load, but that key is
 * ignored and the property stays null.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class PluginConfig : IPluginConfig
  {
    [JsonProperty( "delivery_session_close_rule" )]
    public DeliverySessionCloseRuleConfig DeliverySessionCloseRule { get; set; }

    /// <summary>
    /// The file keys say on_time and on_status, while the property names say Time and Status. Only
    /// the JSON names must match the file.
    /// </summary>
    [JsonProperty( "delivery_on_time_close_rule" )]
    public DeliveryTimeCloseRuleConfig DeliveryTimeCloseRule { get; set; }

    [JsonProperty( "delivery_on_status_close_rule" )]
    public DeliveryStatusCloseRuleConfig DeliveryStatusCloseRule { get; set; }

    [JsonProperty( "self_delivery_session_close_rule" )]
    public SelfDeliverySessionCloseRuleConfig SelfDeliverySessionCloseRule { get; set; }

    [JsonProperty( "self_delivery_on_time_close_rule" )]
    public SelfDeliveryTimeCloseRuleConfig SelfDeliveryTimeCloseRule { get; set; }

    [JsonProperty( "self_delivery_on_status_close_rule" )]
    public SelfDeliveryStatusCloseRuleConfig SelfDeliveryStatusCloseRule { get; set; }
    /// <summary>
    /// Holds a GUID string that is generated when the file is first created and read back unchanged
    /// afterwards.
    /// </summary>
    [JsonProperty( "machine_id")]
    public string MachineId { get; set; }
  }
}
