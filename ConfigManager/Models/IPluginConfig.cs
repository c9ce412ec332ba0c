/*
 * Contract resolved from the config kernel: one settings object for each of three delivery and
 * three self-delivery rules, plus a machine id. Its setters are public, so a change reaches every
 * holder of the shared singleton, but nothing shown here saves it to the file.
 */
namespace ConfigManager.Models
{
  public interface IPluginConfig
  {
    DeliverySessionCloseRuleConfig DeliverySessionCloseRule { get; set; }
    DeliveryStatusCloseRuleConfig DeliveryStatusCloseRule { get; set; }
    DeliveryTimeCloseRuleConfig DeliveryTimeCloseRule { get; set; }
    string MachineId { get; set; }
    SelfDeliverySessionCloseRuleConfig SelfDeliverySessionCloseRule { get; set; }
    SelfDeliveryStatusCloseRuleConfig SelfDeliveryStatusCloseRule { get; set; }
    SelfDeliveryTimeCloseRuleConfig SelfDeliveryTimeCloseRule { get; set; }
  }
}
