/*
 * Holds a logger and a RestClient with Newtonsoft JSON handling and no authenticator, aimed at the
 * connect URL the caller supplies.
 */
using Serilog;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace PridaRel.Base
{
    public abstract class RegisterClientBase
    {
        public ILogger Logger { get; set; }

        public RestClient RestClient { get; set; }

        protected RegisterClientBase(ILogger logger, string connectUrl)
        {
            Logger = logger;
            RestClient = new RestClient(connectUrl).UseNewtonsoftJson();
        }
    }
}
