// Stand-in for the POS host program: FrontHost.exe <script> loads the plug-ins from Plugins/*/ of
// the working directory as the POS does, runs the script (the input a person gives the POS) and
// prints the orders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Resto.Front.Api;

namespace FrontHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: FrontHost.exe <script>");
                return 2;
            }

            var host = new Host(Environment.CurrentDirectory).Start();
            var plugins = LoadPlugins(Path.Combine(Environment.CurrentDirectory, "Plugins"));
            foreach (var line in File.ReadAllLines(args[0]))
            {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }

                Console.WriteLine($"[host] > {line.Trim()}");
                try
                {
                    Run(host, words);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[host] {e.Message}");
                }
            }

            PrintOrders(host);
            plugins.ForEach(plugin => plugin.Dispose());
            return 0;
        }

        private static void Run(Host host, string[] w)
        {
            switch (w[0])
            {
                case "product": host.AddProduct(w[1], Number(w[2])); break;
                case "order": host.OpenOrder(int.Parse(w[1]), Items(w.Skip(2))); break;
                case "add": host.Add(int.Parse(w[1]), Items(w.Skip(2))); break;
                case "close": host.Close(int.Parse(w[1])); break;
                case "storno": host.Storn(int.Parse(w[1])); break;
                case "delivery": host.BringDelivery(int.Parse(w[1]), Guid.Parse(w[2]), w[3], w[4] == "-" ? null : w[4], Items(w.Skip(5))); break;
                case "wait": Thread.Sleep(TimeSpan.FromSeconds((double)Number(w[1]))); break;
                default: throw new ArgumentException($"unknown command {w[0]}");
            }
        }

        private static decimal Number(string text) => decimal.Parse(text, CultureInfo.InvariantCulture);

        private static (string, decimal)[] Items(IEnumerable<string> words) =>
            words.Select(word => word.Split(':')).Select(p => (p[0], p.Length > 1 ? Number(p[1]) : 1m)).ToArray();

        /// <summary>Creates every IFrontPlugin class found in the assemblies of Plugins/*/.</summary>
        public static List<IFrontPlugin> LoadPlugins(string pluginsDirectory)
        {
            var folders = Directory.Exists(pluginsDirectory) ? Directory.GetDirectories(pluginsDirectory) : new string[0];
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = folders.Select(f => Path.Combine(f, new AssemblyName(e.Name).Name + ".dll")).FirstOrDefault(File.Exists);
                return file == null ? null : Assembly.LoadFrom(file);
            };

            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            var plugins = new List<IFrontPlugin>();
            foreach (var file in folders.SelectMany(f => Directory.GetFiles(f, "*.dll")))
            {
                if (!loaded.Add(Path.GetFileNameWithoutExtension(file)))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                foreach (var type in types.Where(IsPlugin))
                {
                    Console.WriteLine($"[host] starting plug-in {type.FullName}");
                    try
                    {
                        plugins.Add((IFrontPlugin)Activator.CreateInstance(type));
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.WriteLine($"[host] plug-in {type.FullName} failed to start: {e.InnerException?.Message}");
                    }
                }
            }

            return plugins;
        }

        /// <summary>Types that cannot be loaded here (the WPF screens under Mono) are no plug-ins.</summary>
        private static bool IsPlugin(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(IFrontPlugin).IsAssignableFrom(type);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void PrintOrders(Host host)
        {
            foreach (var order in host.Orders)
            {
                var kind = order is DeliveryOrder delivery ? $"delivery {delivery.DeliveryId} ({delivery.OriginName})" : "order";
                Console.WriteLine($"[host] {kind} {order.Number}: {order.Status}, sum {order.Sum:0.00}");
                foreach (var item in order.ItemList)
                {
                    Console.WriteLine($"[host]   {item.Product.Name} x{item.Amount:0.###} = {item.ResultSum:0.00}{(item.Deleted ? " (deleted)" : "")}");
                }

                foreach (var payment in order.PaymentList)
                {
                    Console.WriteLine($"[host]   paid {payment.Sum:0.00} by {payment.Type.Name}");
                }
            }
        }
    }
}
