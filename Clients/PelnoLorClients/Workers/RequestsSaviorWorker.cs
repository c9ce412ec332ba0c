using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using Clients.PelnoLorClients.Queues;
using ConfigManager;
using ConfigManager.Models;
using Ninject;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using Workers;

namespace Clients.PelnoLorClients.Workers
{
    /// <summary>
    /// Polls the failed-request queue once a second and resends the oldest saved request.
    /// </summary>
    public class RequestsSaviorWorker : BaseWorker
    {
        private IPelnoLorConfig PelnoLorConfig => ConfigDIController.Kernel.Get<IPelnoLorConfig>();

        private IFailedRequestQueue FailedRequestQueue => ClientsDIController.Kernel.Get<IFailedRequestQueue>();

        public RequestsSaviorWorker(bool isRun = true)
            : base(nameof(RequestsSaviorWorker), TimeSpan.FromSeconds(1), isRun)
        { }

        public override void Elapsed()
        {
            // An empty queue ends the tick with no network call.
            var item = FailedRequestQueue.Peek();
            if (item == null)
            {
                return;
            }

            // A new client is built per attempt so it follows the current server setting from
            // configuration; it is disposed when the attempt ends.
            using var client = new RestClient(new Uri(PelnoLorConfig.Server))
            {
                Authenticator = ClientsDIController.Kernel.Get<IAuthenticator>()
            };
            client.UseNewtonsoftJson();

            var response = client.Execute<BasePelnoLorResponce>(item, Logger.GetSerilogLogger());
            // The item leaves the queue only when the server accepted it; a transport error or an
            // error status keeps it for the next tick.
            if(response.IsSuccessful)
            {
                FailedRequestQueue.Dequeue();
            }
        }
    }
}
