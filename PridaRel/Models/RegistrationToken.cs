/*
 * Error shape read from the connect response's registration_token field.
 */
using Newtonsoft.Json;

namespace PridaRel.Models
{
    public class RegistrationToken : Error
    {
    }
}
