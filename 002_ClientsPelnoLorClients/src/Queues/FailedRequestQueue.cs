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
            // The key is only the millisecond part of the time (0 to 999), so two requests in the
            // same millisecond of different seconds overwrite each other.
            var key = dateTimeOffset.Now.Millisecond.ToString();
            var value = item.ToJson(Formatting.Indented);
            Cache.Set(key, value, ModuleName, dateTimeOffset.Now.AddHours(3));
        }

        public RestRequest Peek()
        {
            return null;
        }

        public RestRequest Dequeue()
        {
            // Keys are parsed as integers and the smallest is removed; with no keys Min throws.
            var keyToRemove = Cache.GetKeys(ModuleName).Select(key => int.Parse(key)).Min().ToString();
            var result = Peek();
            Cache.Remove(keyToRemove, ModuleName);
            return result;
        }
    }
}
