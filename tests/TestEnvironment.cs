/*
 * Builds and tears down everything a test needs, in a fixed order. It creates a unique temp
 * directory, a server on a free port and the plug-in config, which the caller may alter. Then it
 * starts the host, writes the partner config, resets the DI controllers, warms the file cache and
 * adds three products. Dispose undoes these steps in reverse. Received lets tests inspect the
 * query strings the server got.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AutoClosingPlugin;
using CacheManager;
using Clients;
using ConfigManager;
using FrontHost;
using Newtonsoft.Json.Linq;
using Ninject;
using Resto.Front.Api;
using Servers;

namespace Tests
{
    /// <summary>
    /// One test's world: the stand-in servers on a free loopback port, a working directory with the
    /// plug-in's config.json and the partner's config pointing at them, and the in-memory host.
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        public const string GuestPhone = "79001234567";
        public const string PartnerDeliveryId = "5f0c1a2b-0000-4000-8000-000000000501";
        public static readonly Guid GiftSku = Guid.Parse("6f1d2a9e-3c1b-4e57-9a0f-1b2c3d4e5f60");

        /// <summary>
        /// Captured at construction and restored in Dispose, because the constructor changes the
        /// process-wide current directory.
        /// </summary>
        private readonly string previousDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// Set only by StartPlugin, so Dispose disposes it only when a test started it.
        /// </summary>
        private Plugin plugin;

        public TestEnvironment(Action<JObject> changeConfig = null)
        {
            // A new GUID per instance keeps each test's files apart.
            Directory = Path.Combine(Path.GetTempPath(), "pelnolor-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(PluginDirectory);
            // The server loads data.json from beside the test assembly.
            Server = new StandInServer(FreePort(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            Server.Start();
            var config = new JObject
            {
                ["PelnoLorServer"] = Server.BaseUrl,
                ["StoreDepartmentKey"] = 1234,
                ["StoreDepartmentId"] = 77,
                ["PinCode"] = 4321,
                ["IsEnabledPhoneCheckinSmsVerefication"] = true,
                ["EnabledBonusWriteOff"] = true,
                ["EnabledChequeProcessor"] = true
            };
            changeConfig?.Invoke(config);
            File.WriteAllText(Path.Combine(PluginDirectory, "config.json"), config.ToString());
            Environment.CurrentDirectory = Directory;
            Host = new Host(Directory).Start();
            // This is written after Host.Start because the path comes from the started host; the
            // trailing slash is trimmed from BaseUrl.
            File.WriteAllText(Path.Combine(Host.GetConfigsDirectoryPath(), "norvimex_config.json"),
                new JObject { ["AccessToken"] = "PARTNER-TOKEN-1", ["ApiUrl"] = Server.BaseUrl.TrimEnd('/') }.ToString());
            // Both resets make the DI controllers read the files just written rather than anything
            // cached by an earlier test.
            ConfigDIController.Reset();
            ClientsDIController.Reset();
            // A new file cache cleans itself once in the background; let that pass before the test
            // writes to it.
            CacheDIController.Kernel.Get<ICache>().Contains("", "warm-up");
            // The wait gives up after 10 seconds and the constructor continues whether or not the
            // file appeared.
            SpinWait.SpinUntil(() => File.Exists(Path.Combine(Directory, "Data", "plugin-cache", "cache.lcd")), TimeSpan.FromSeconds(10));
            Host.AddProduct("Pizza", 640);
            Host.AddProduct("Lemonade", 180);
            Gift = new FrontHost.Product { Id = GiftSku, Name = "Coffee", Price = 150 };
            Host.Products.Add(Gift);
        }

        public string Directory { get; }
        public string PluginDirectory => Path.Combine(Directory, "Plugins", "Resto.Front.Api.PelnoLorPlugin");
        public StandInServer Server { get; }
        public Host Host { get; }
        public FrontHost.Product Gift { get; }

        /// <summary>Creates the plug-in as the host does.</summary>
        public Plugin StartPlugin() => plugin = new Plugin();

        /// <summary>
        /// Copies the matching requests into an array under the lock on the request list, so the
        /// caller keeps a snapshot of the query strings.
        /// </summary>
        public NameValueCollection[] Received(string path)
        {
            lock (Server.Requests)
            {
                return Server.Requests.Where(r => r.Path == path).Select(r => r.Query).ToArray();
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is read back before the listener is
            // stopped.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            plugin?.Dispose();
            Server.Dispose();
            // Clears the plug-in context so that the next test starts without this host's context.
            PluginContext.Initialize(null, null, null, null);
            Environment.CurrentDirectory = previousDirectory;
            try
            {
                System.IO.Directory.Delete(Directory, true);
            }
            catch (IOException)
            {
                // A file still held by a worker thread; the temporary directory is left.
            }
        }
    }
}
