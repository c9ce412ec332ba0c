/*
 * Base class for the PelnoLor HTTP clients. Its constructor resolves a logger and the PelnoLor
 * config from their DI containers. It then builds one RestClient against the configured server,
 * with the IAuthenticator from the clients kernel and Newtonsoft JSON serialization.
 */
using Clients.PelnoLorClients.Extensions;
using CacheManager;
using ConfigManager;
using ConfigManager.Models;
using LogManager;
using NinjectKernel;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;
using System;
using System.Net;
using Ninject;

namespace Clients.PelnoLorClients
{
    public abstract class BasePelnoLorClient
    {
        // Имя используется для конфигурации Logger'а
        private const string ClientName = "PelnoLorClient";
        public Serilog.ILogger Logger { get; private set; }
        public RestClient RestClient { get; private set; }
        public IPelnoLorConfig PelnoLorConfig { get; private set; }
        /// <summary>
        /// Resolved from the cache kernel on each access instead of being held by the instance.
        /// </summary>
        public ICache Cache => CacheDIController.Kernel.Get<ICache>();        

        protected BasePelnoLorClient()
        {
            Logger = LogDIController.GetLogger(ClientName).GetSerilogLogger();
            PelnoLorConfig =  ConfigDIController.Kernel.Get<IPelnoLorConfig>();
            // This is a process-wide ServicePointManager setting, so it applies to every
            // connection created afterwards, not only this client's.
            ServicePointManager.UseNagleAlgorithm = false;
            // The timeout works out to 5000 ms and at most one redirect is followed. A body that
            // fails to deserialize does not throw.
            var restClientOptions = new RestClientOptions()
            {
                BaseUrl = new Uri(PelnoLorConfig.Server),
                MaxTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds,
                FollowRedirects = true,
                MaxRedirects = 1,
                ThrowOnDeserializationError = false
            };
            RestClient = new RestClient(restClientOptions)
            {
                Authenticator = ClientsDIController.Kernel.Get<IAuthenticator>()
            };
            RestClient.UseNewtonsoftJson();
        }
    }
}
