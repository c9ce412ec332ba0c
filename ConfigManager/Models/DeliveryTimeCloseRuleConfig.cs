/*
 * Adds a TimeSpan, stored under time, to the two delivery flags. A new file sets it to 21:00.
 */
using System;
using Newtonsoft.Json;

namespace ConfigManager.Models
{
  public class DeliveryTimeCloseRuleConfig : DeliverySessionCloseRuleConfig
  {
    [JsonProperty( "time" )]
    public TimeSpan Time { get; set; }
  }
}
