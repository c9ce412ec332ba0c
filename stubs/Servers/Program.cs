// Stand-in servers' program: the loyalty service, the delivery partner and the update server on
// 127.0.0.1 (StandInServer), for the start command and the tests.
using System;
using System.IO;
using System.Threading;

namespace Servers
{
    /// <summary>Servers.exe [port] [data file]: serves on 127.0.0.1 until stopped.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5087;
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            using (var server = new StandInServer(port, dataFile))
            {
                server.Start();
                Console.WriteLine($"[servers] listening on {server.BaseUrl}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
