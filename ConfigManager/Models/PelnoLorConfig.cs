/*
 * Settings object that Json.NET fills from config.json when ConfigLoader loads the PelnoLor
 * configuration.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
    public class PelnoLorConfig: IPelnoLorConfig
    {
        [JsonProperty("PelnoLorServer")]
        public string Server { get; set; }
        
        public int StoreDepartmentKey { get; set; }
        
        public int StoreDepartmentId { get; set; }
        public int PinCode { get; set; }
        /// <summary>
        /// These switches start out true, so a key missing from the JSON leaves them on and only an
        /// explicit false turns them off.
        /// </summary>
        public bool IsEnabledPhoneCheckinSmsVerefication { get; set; } = true;
        public bool EnabledBonusWriteOff { get; set; } = true;
        public bool EnabledChequeProcessor { get; set; } = true;
    }
}
