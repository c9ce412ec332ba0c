// Stand-in for the servers the plug-in talks to, on 127.0.0.1: the loyalty service (api/...), the
// delivery partner (POST /connect, GET /orders/{id}) and the update server
// ({project}/plugin/{releaseType}/version). State lives in memory, seeded from a data file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly LoyaltyService loyalty;
        private Thread thread;

        public StandInServer(int port, string dataFile)
        {
            Port = port;
            data = JObject.Parse(File.ReadAllText(dataFile));
            loyalty = new LoyaltyService(data);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public int Port { get; }

        public string BaseUrl => $"http://127.0.0.1:{Port}/";

        /// <summary>Every request answered: its path and its query (or body) parameters.</summary>
        public List<(string Path, NameValueCollection Query)> Requests { get; } = new List<(string, NameValueCollection)>();

        public LoyaltyService Loyalty => loyalty;

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "stand-in servers" };
            thread.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[servers] {e.Message}");
                    Write(context.Response, 500, "text/plain", e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Trim('/');
            var query = HttpUtility.ParseQueryString(request.Url.Query, Encoding.UTF8);
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            lock (Requests)
            {
                Requests.Add((path, query));
            }

            var shown = string.Join("&", query.AllKeys.Where(k => k != "token").Select(k => $"{k}={query[k]}"));
            Console.WriteLine($"[servers] {request.HttpMethod} /{path}{(shown.Length > 0 ? "?" + shown : "")}{(body.Length > 0 ? " " + body : "")}");

            var segments = path.Split('/');
            if (path.StartsWith("api/"))
            {
                Write(context.Response, 200, "application/json", loyalty.Handle(path, query).ToString(Formatting.None));
            }
            else if (request.HttpMethod == "POST" && path == "connect")
            {
                Connect(context.Response, JObject.Parse(body));
            }
            else if (segments.Length == 2 && segments[0] == "orders")
            {
                PartnerOrder(context.Response, request.Headers["Authorization"], segments[1]);
            }
            else if (segments.Length == 4 && segments[1] == "plugin" && segments[3] == "version"
                     && data["versions"]?[$"{segments[0]}/{segments[2]}"] is JToken version)
            {
                Write(context.Response, 200, "text/plain", (string)version);
            }
            else
            {
                Write(context.Response, 404, "text/plain", "Not found");
            }
        }

        /// <summary>Registration token and terminal id give the access token and the API address.</summary>
        private void Connect(HttpListenerResponse response, JObject body)
        {
            var partner = data["partner"];
            if ((string)body["registration_token"] != (string)partner["registration_token"])
            {
                Write(response, 422, "application/json", new JObject { ["registration_token"] = Error("not_found", "Регистрационный токен не найден") }.ToString());
            }
            else if ((string)body["terminal_id"] != (string)partner["terminal_id"])
            {
                Write(response, 422, "application/json", new JObject { ["terminal"] = Error("not_found", "Терминал не найден") }.ToString());
            }
            else
            {
                Write(response, 200, "application/json", new JObject { ["access_token"] = partner["access_token"], ["api_url"] = BaseUrl.TrimEnd('/') }.ToString());
            }
        }

        private static JObject Error(string key, string message) => new JObject { ["type"] = "error", ["key"] = key, ["message"] = message };

        /// <summary>The partner's order for a delivery of the host, for the bearer of the access token.</summary>
        private void PartnerOrder(HttpListenerResponse response, string authorization, string deliveryId)
        {
            var partner = data["partner"];
            if (authorization != "Bearer " + (string)partner["access_token"])
            {
                Write(response, 401, "application/json", new JObject { ["base"] = Error("unauthorized", "Неверный токен") }.ToString());
                return;
            }

            var order = partner["orders"].FirstOrDefault(o => string.Equals((string)o["iiko_id"], deliveryId, StringComparison.OrdinalIgnoreCase));
            if (order == null)
            {
                Write(response, 404, "application/json", new JObject { ["base"] = Error("not_found", "Заказ не найден") }.ToString());
                return;
            }

            Write(response, 200, "application/json", new JObject
            {
                ["id"] = order["id"],
                ["iiko_id"] = order["iiko_id"],
                ["checked_in"] = false,
                ["checkin_status"] = "no_sync",
                ["checkin_service"] = 1
            }.ToString());
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
