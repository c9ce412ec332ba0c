/*
 * Gives delivery clients a shared logger and a RestClient for the configured API URL, with
 * Newtonsoft JSON handling and a bearer-token authenticator.
 */
using PridaRel.Clients;
using PridaRel.Models;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;

namespace PridaRel.Base
{
    public abstract class DeliveryClientBase
    {
        public ILogger Logger { set; get; }

        public RestClient RestClient { set; get; }

        protected DeliveryClientBase(ILogger logger, INorvimexClientConfig norvimexClientConfig)
        {
            Logger = logger;
            // ApiUrl is read once here, but the authenticator keeps the config object, so a token
            // changed later is still used.
            RestClient = new RestClient(norvimexClientConfig.ApiUrl)
            {
                Authenticator = new DeliveryClientAuthenticator(norvimexClientConfig, logger)
            }.UseNewtonsoftJson();
        }
    }
}
