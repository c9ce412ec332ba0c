/*
 * Token and base URL, both settable, shared by the delivery client and its authenticator.
 */
namespace PridaRel.Models
{
    public interface INorvimexClientConfig
    {
        string AccessToken { get; set; }

        string ApiUrl { get; set; }
    }
}
