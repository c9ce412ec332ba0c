using System;
using Clients;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using Clients.PelnoLorClients.Queues;
using Clients.PelnoLorClients.Workers;
using LogManager;
using Ninject;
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
                Assert.Null(queue.Peek());
                Assert.Null(queue.Dequeue());

                queue.Enqueue(new RestRequest("api/v2/purchases/new", Method.Get).AddParameter("order_num", "1 / a"));
                queue.Enqueue(new RestRequest("api/v2/purchases/returns/create", Method.Get).AddParameter("order_num", "2 / b"));

                var oldest = queue.Peek();
                Assert.Equal("api/v2/purchases/new", oldest.Resource);
                Assert.Equal(Method.Get, oldest.Method);
                Assert.Equal("1 / a", oldest.Parameters.TryFind("order_num").Value);
                Assert.Equal("api/v2/purchases/new", queue.Dequeue().Resource);
                Assert.Equal("api/v2/purchases/returns/create", queue.Peek().Resource);
            }
        }

        [Fact]
        public void RequestThatFinallyFailsIsResentByTheSaviorWorkerOnceTheServiceAnswers()
        {
            using (var env = new TestEnvironment())
            {
                var unreachable = new RestClient($"http://127.0.0.1:{TestEnvironment.FreePort()}/");
                var request = new RestRequest("api/v2/purchases/get", Method.Get).AddParameter("order_num", "9 / c");

                var response = unreachable.SafeExecute<PurchaseResponce>(request, LogDIController.GetLogger("test").GetSerilogLogger(), 1, 0);

                Assert.Null(response.Data);
                var queue = ClientsDIController.Kernel.Get<IFailedRequestQueue>();
                Assert.Equal("api/v2/purchases/get", queue.Peek().Resource);

                new RequestsSaviorWorker(isRun: false).Elapsed();

                Assert.Equal("9 / c", Assert.Single(env.Received("api/v2/purchases/get"))["order_num"]);
                Assert.Null(queue.Peek());
            }
        }
    }
}
