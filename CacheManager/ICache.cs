/*
 * Cache operations addressed by key within a named region, in string and typed forms. The typed
 * forms accept only class types, so a missing entry can come back as null.
 */
using System;
using System.Collections.Generic;

namespace CacheManager
{
    public interface ICache
    {
        void Clear();

        void Remove(string key, string region);

        IEnumerable<string> GetKeys(string region);

        IDictionary<string, string> GetAll(string region);

        IDictionary<string, T> GetAll<T>(string region) where T : class;

        string Get(string key, string region);

        T Get<T>(string key, string region) where T : class;

        void Set(string key, string value, string region, DateTimeOffset absoluteExpiration);

        void Set<T>(string key, T value, string region, DateTimeOffset absoluteExpiration) where T : class;

        bool Contains(string key, string region);
    }
}
