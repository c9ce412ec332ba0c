/*
 * Base for every close rule, holding the on/off switch stored under is_active.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class BaseRuleConfig
  {
    [JsonProperty( "is_active" )]
    public bool IsActive { get; set; }
  }
}
