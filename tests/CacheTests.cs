/*
 * Checks the cache resolved from the Ninject kernel. Values set under one key in two regions are
 * read back through a second resolved instance, an entry whose expiry has already passed reads as
 * null, and a plugin-cache folder appears under the host's Data directory. Removing the key from
 * one region leaves it in the other. The assembly attribute turns off parallel runs for every test
 * class, so tests sharing the static kernels never run side by side.
 */
using System;
using System.IO;
using CacheManager;
using Ninject;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class CacheTests
    {
        [Fact]
        public void FileCacheKeepsValuesPerRegionUnderTheHostDataDirectory()
        {
            using (var env = new TestEnvironment())
            {
                var cache = CacheDIController.Kernel.Get<ICache>();
                cache.Set("order", "first", "RegionA", DateTimeOffset.Now.AddMinutes(1));
                cache.Set("order", "second", "RegionB", DateTimeOffset.Now.AddMinutes(1));
                // The expiry is one second in the past, so the Get below gives null.
                cache.Set("gone", "old", "RegionA", DateTimeOffset.Now.AddSeconds(-1));

                var fresh = CacheDIController.Kernel.Get<ICache>();
                Assert.Equal("first", fresh.Get("order", "RegionA"));
                Assert.Equal("second", fresh.Get("order", "RegionB"));
                Assert.Null(fresh.Get("gone", "RegionA"));
                Assert.True(Directory.Exists(Path.Combine(env.Directory, "Data", "plugin-cache")));

                fresh.Remove("order", "RegionA");
                Assert.False(fresh.Contains("order", "RegionA"));
                Assert.True(fresh.Contains("order", "RegionB"));
            }
        }
    }
}
