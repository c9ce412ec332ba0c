using System;
using System.Net;
using System.Threading;
using Clients;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using Clients.PelnoLorClients.Queues;
using Clients.PelnoLorClients.Workers;
using ConfigManager;
using ConfigManager.Models;
using LogManager;
using Ninject;
using NinjectKernel;
using NinjectKernel.Wrappers;
using RestSharp;
using Xunit;

namespace Tests
{
    public class FailedRequestTests
    {
        [Fact]
        public void QueueGivesBackTheOldestRequestFirst()
        {
            using (new TestEnvironment())
            {
                var queue = ClientsDIController.Kernel.Get<IFailedRequestQueue>();
                // An empty queue gives null from both Peek and Dequeue rather than throwing.
                Assert.Null(queue.Peek());
                Assert.Null(queue.Dequeue());

                queue.Enqueue(new RestRequest("api/v2/purchases/new", Method.Get).AddParameter("order_num", "1 / a"));
                queue.Enqueue(new RestRequest("api/v2/purchases/returns/create", Method.Get).AddParameter("order_num", "2 / b"));

                // Peek leaves the request in place, so the Dequeue below returns the same one.
                var oldest = queue.Peek();
                Assert.Equal("api/v2/purchases/new", oldest.Resource);
                Assert.Equal(Method.Get, oldest.Method);
                Assert.Equal("1 / a", oldest.Parameters.TryFind("order_num").Value);
                Assert.Equal("api/v2/purchases/new", queue.Dequeue().Resource);
                Assert.Equal("api/v2/purchases/returns/create", queue.Peek().Resource);
                Assert.Equal("api/v2/purchases/returns/create", queue.Dequeue().Resource);

                // Two requests failing at one instant of the clock are both kept, in order.
                var clock = PluginDIController.Get<IDateTimeOffset>();
                // From here every enqueue reads the same Now from FixedClock.
                PluginDIController.Kernel.Rebind<IDateTimeOffset>().ToConstant(new FixedClock());
                try
                {
                    queue.Enqueue(new RestRequest("api/v2/purchases/new", Method.Get));
                    queue.Enqueue(new RestRequest("api/v2/purchases/returns/create", Method.Get));
                }
                finally
                {
                    // The original clock is put back even if an enqueue throws, since later tests
                    // resolve the same static kernel.
                    PluginDIController.Kernel.Rebind<IDateTimeOffset>().ToConstant(clock);
                }

                Assert.Equal("api/v2/purchases/new", queue.Dequeue().Resource);
                Assert.Equal("api/v2/purchases/returns/create", queue.Dequeue().Resource);
            }
        }

        [Fact]
        public void RequestThatFinallyFailsIsResentByTheSaviorWorkerOnceTheServiceAnswers()
        {
            using (var env = new TestEnvironment())
            {
                var unreachable = new RestClient($"http://127.0.0.1:{TestEnvironment.FreePort()}/");
                var request = new RestRequest("api/v2/purchases/get", Method.Get).AddParameter("order_num", "9 / c");

                // The call fails to connect, so the response has no data and the request goes into
                // the failed-request queue, as the next lines check.
                var response = unreachable.SafeExecute<PurchaseResponce>(request, LogDIController.GetLogger("test").GetSerilogLogger(), 1, 0);

                Assert.Null(response.Data);
                var queue = ClientsDIController.Kernel.Get<IFailedRequestQueue>();
                Assert.Equal("api/v2/purchases/get", queue.Peek().Resource);

                // A service answering with an error status keeps the request queued.
                var config = ConfigDIController.Kernel.Get<IPelnoLorConfig>();
                var failing = new HttpListener();
                // The assignment inside the call points the loyalty config at this listener and
                // also registers that address as the listener's prefix.
                failing.Prefixes.Add(config.Server = $"http://127.0.0.1:{TestEnvironment.FreePort()}/");
                failing.Start();
                // Answers every request with 503 until failing.Close makes GetContext throw, which
                // ends the loop.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = failing.GetContext();
                            context.Response.StatusCode = 503;
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // The listener is closed.
                    }
                }) { IsBackground = true }.Start();
                // One pass of the worker, called directly; the request is still queued after it
                // because the only answer was 503.
                new RequestsSaviorWorker(isRun: false).Elapsed();
                failing.Close();
                Assert.Equal("api/v2/purchases/get", queue.Peek().Resource);
                config.Server = env.Server.BaseUrl;

                new RequestsSaviorWorker(isRun: false).Elapsed();

                // The resent request keeps its order_num parameter, and the queue is empty
                // afterwards.
                Assert.Equal("9 / c", Assert.Single(env.Received("api/v2/purchases/get"))["order_num"]);
                Assert.Null(queue.Peek());
            }
        }

        /// <summary>
        /// Now is taken once, when the clock is created, and every later read returns that value.
        /// </summary>
        private sealed class FixedClock : IDateTimeOffset
        {
            public DateTimeOffset Now { get; } = DateTimeOffset.Now;
        }
    }
}
