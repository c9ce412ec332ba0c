/*
 * Adds the access token from the shared config as an Authorization Bearer header on each request,
 * reading the token again every time.
 */
using RestSharp;
using RestSharp.Authenticators;
using PridaRel.Models;
using Serilog;
using System;
using System.Threading.Tasks;

namespace PridaRel.Clients
{
    public class DeliveryClientAuthenticator : IAuthenticator
    {
        private readonly ILogger Logger;

        private readonly INorvimexClientConfig NorvimexClientConfig;

        private const string AccessTokenHeaderKey = "Authorization";

        public DeliveryClientAuthenticator(INorvimexClientConfig config, ILogger logger = null)
        {
            Logger = logger;
            NorvimexClientConfig = config;
        }

        public ValueTask Authenticate(RestClient client, RestRequest request)
        {
            try {
                // A blank token is logged and swallowed, so the request still goes out with no
                // Authorization header; the logger may be null, hence the null-conditional call.
                if(string.IsNullOrWhiteSpace(NorvimexClientConfig.AccessToken))
                    throw new Exception("Авторизационный токен пустой");
                request.AddHeader(AccessTokenHeaderKey, "Bearer " + NorvimexClientConfig.AccessToken);
            } catch(Exception exception) {
                Logger?.Error(exception, exception.Message);
            }
            // The work is synchronous, so a completed ValueTask is returned.
            return new ValueTask();
        }
    }
}
