/*
 * JSON body of the connect request, sent with the snake_case keys registration_token and
 * terminal_id.
 */
using Newtonsoft.Json;

namespace PridaRel.Models
{
    public class ConnectRequestData
    {
        [JsonProperty("registration_token")]
        public string RegistrationToken { get; set; }

        [JsonProperty("terminal_id")]
        public string TerminalId { get; set; }
    }
}
