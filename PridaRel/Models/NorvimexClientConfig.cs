/*
 * Plain property holder for the config interface, with no validation.
 */
namespace PridaRel.Models
{
    public class NorvimexClientConfig : INorvimexClientConfig
    {
        public string AccessToken { get; set; }

        public string ApiUrl { get; set; }
    }
}
