/*
 * Connect reply. RegisterClient treats it as a success when AccessToken and ApiUrl are both set;
 * otherwise terminal, registration_token or base may carry an Error, which TryGetError checks in
 * that order.
 */
using Newtonsoft.Json;

namespace PridaRel.Models
{
    public class ConnectResponseData
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("api_url")]
        public string ApiUrl { get; set; }

        [JsonProperty("terminal")]
        public Terminal Terminal { get; set; }

        [JsonProperty("base")]
        public Base Base { get; set; }

        [JsonProperty("registration_token")]
        public RegistrationToken RegistrationToken { get; set; }
    }
}
