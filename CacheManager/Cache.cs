/*
 * Stores string values in a file-backed cache under the plugin's data storage directory, addressed
 * by region and key. The typed overloads store objects as JSON text and parse them back on read.
 * No cache instance is kept between calls: each member opens a FileCache on the same folder, so
 * state lives only in the files. Clear, Remove and Set are logged with the cache directory; reads
 * are not.
 */
using LogManager;
using Newtonsoft.Json;
using Resto.Front.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace CacheManager
{
    internal class Cache : ICache
    {
        private const string CacheFolderName = @"plugin-cache";

        private readonly ILogger Logger;
        public Cache()
        {
            Logger = LogDIController.GetLogger(nameof(Cache));
        }
        public void Clear()
        {
            var fileCache = GetFileCache;
            fileCache.Clear();
            Logger.Info($"Call {nameof(Clear)}" + $"\nCacheDir:{fileCache.CacheDir}");
        }

        public void Remove(string key, string region)
        {
            var fileCache = GetFileCache;
            fileCache.Remove(key, region);
            Logger.Info($"Call {nameof(Remove)} with key:{key} region:{region}" + $"\nCacheDir:{fileCache.CacheDir}");
        }

        public IEnumerable<string> GetKeys(string region) => GetFileCache.GetKeys(region);

        /// <summary>
        /// Reads the key list first, then fetches those keys' values; a stored value that is not a
        /// string comes back as null because of the as cast.
        /// </summary>
        public IDictionary<string, string> GetAll(string region)
        {
            var keys = GetKeys(region);
            return GetFileCache.GetValues(keys, region).ToDictionary(i => i.Key, i => i.Value as string);
        }

        public IDictionary<string, T> GetAll<T>(string region) where T : class
        {
            var keys = GetKeys(region);
            return GetFileCache.GetValues(keys, region).ToDictionary(i => i.Key, i => JsonConvert.DeserializeObject<T>(i.Value as string));
        }

        public string Get(string key, string region) => GetFileCache.Get(key, region)?.ToString();

        /// <summary>
        /// A missing entry, or a stored empty or whitespace string such as "  ", yields null
        /// without calling the JSON parser.
        /// </summary>
        public T Get<T>(string key, string region) where T : class
        {
            var value = Get(key, region);
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<T>(value);
        }

        public void Set(string key, string value, string region, DateTimeOffset absoluteExpiration)
        {
            var fileCache = GetFileCache;
            fileCache.Set(key, value, absoluteExpiration, region);
            Logger.Info($"Call {nameof(Set)} with {nameof(key)}:{key} {nameof(region)}:{region} {nameof(absoluteExpiration)}:{absoluteExpiration}"
                + $"\nvalue:{value}" + $"\nCacheDir:{fileCache.CacheDir}");
        }

        /// <summary>
        /// Typed values are stored as their JSON text (an object with A = 1 becomes {"A":1}), which
        /// Get&lt;T&gt; and GetAll&lt;T&gt; parse back.
        /// </summary>
        public void Set<T>(string key, T value, string region, DateTimeOffset absoluteExpiration) where T : class => Set(key, JsonConvert.SerializeObject(value), region, absoluteExpiration);

        public bool Contains(string key, string region) => GetFileCache.Contains(key, region);

        /// <summary>
        /// Every read of this property builds a new FileCache on plugin-cache inside the plugin's
        /// data storage directory, so methods that need it twice hold it in a local.
        /// </summary>
        private static FileCache GetFileCache => new FileCache
        (
            System.IO.Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), CacheFolderName),
            false,
            TimeSpan.FromDays(2)
        );
    }
}
