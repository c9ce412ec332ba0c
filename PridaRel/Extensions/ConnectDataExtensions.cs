/*
 * Returns the message of the first non-null error among Terminal, RegistrationToken and Base, in
 * that order. It returns null when the response is null or all three are null.
 */
using PridaRel.Models;
using System.Collections.Generic;
using System.Linq;

namespace PridaRel.Extensions
{
    public static class ConnectDataExtensions
    {
        public static string TryGetError(this ConnectResponseData response)
        {
            if (response == null)
                return null;
            return new List<Error>
            {
                response.Terminal,
                response.RegistrationToken,
                response.Base
            }.FirstOrDefault(item => item != null)?.Message;
        }
    }
}
