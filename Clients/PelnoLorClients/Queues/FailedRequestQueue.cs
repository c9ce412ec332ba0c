using Clients.PelnoLorClients.Models;
using ConfigManager;
using ConfigManager.Models;
using Newtonsoft.Json;
using Ninject;
using NinjectKernel.Wrappers;
using PluginKernel.Extensions;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Clients.PelnoLorClients.Queues
{
    public class FailedRequestQueue : IFailedRequestQueue
    {
        private const string ModuleName = nameof(FailedRequestQueue);

        private CacheManager.ICache Cache => CacheManager.CacheDIController.Kernel.Get<CacheManager.ICache>();

        private IPelnoLorConfig PelnoLorConfig => ConfigDIController.Kernel.Get<IPelnoLorConfig>();

        private static readonly object KeyLock = new object();

        /// <summary>
        /// Stores the request's GET/POST parameters, method and path in the cache for three hours.
        /// </summary>
        public void Enqueue(RestRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Duplicate parameter names make ToDictionary throw.
            var parameters = request.Parameters?
                .Where(param => param.Type == ParameterType.GetOrPost)
                .ToDictionary(param => param.Name, param => param.Value);
            var item = new SavedRequest
            {
                Method = request.Method,
                Path = request.Resource,
                Params = new ReadOnlyDictionary<string, object>(parameters)
            };

            var dateTimeOffset = NinjectKernel.PluginDIController.Kernel.Get<IDateTimeOffset>();
            // The key is the time in ticks, so the smallest key is the oldest request; a request
            // saved in the same tick as another takes the next free one.
            var value = item.ToJson(Formatting.Indented);
            lock (KeyLock)
            {
                var ticks = dateTimeOffset.Now.UtcTicks;
                while (Cache.Contains(ticks.ToString(), ModuleName)) ticks++;
                Cache.Set(ticks.ToString(), value, ModuleName, dateTimeOffset.Now.AddHours(3));
            }
        }

        /// <summary>
        /// The oldest saved request rebuilt with its method, path and parameters; null when the
        /// queue is empty.
        /// </summary>
        public RestRequest Peek()
        {
            var key = OldestKey();
            var value = key == null ? null : Cache.Get(key, ModuleName);
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var item = value.JsonDeserialize<SavedRequest>();
            var request = new RestRequest(item.Path, item.Method);
            foreach (var param in item.Params)
            {
                request.AddParameter(param.Key, param.Value?.ToString());
            }

            return request;
        }

        public RestRequest Dequeue()
        {
            // The smallest key is the oldest request; an empty queue removes nothing.
            var keyToRemove = OldestKey();
            var result = Peek();
            if (keyToRemove != null)
            {
                Cache.Remove(keyToRemove, ModuleName);
            }

            return result;
        }

        private string OldestKey() => Cache.GetKeys(ModuleName).OrderBy(long.Parse).FirstOrDefault();
    }
}
