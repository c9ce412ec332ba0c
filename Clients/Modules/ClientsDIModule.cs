/*
 * Ninject bindings for the PelnoLor clients. The authenticator and the failed-request queue are
 * singletons, so every resolution shares one instance. Each client interface gets a new instance
 * per resolution, which is Ninject's default scope.
 */
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Queues;
using Ninject.Modules;
using RestSharp.Authenticators;

namespace Clients.Modules
{
    internal class ClientsDIModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IAuthenticator>().To<PelnoLorAuthenticator>().InSingletonScope();
            Bind<IPromocodeClient>().To<PromocodeClient>();
            Bind<IPurchaseClient>().To<PurchaseClient>();
            Bind<ISenderClient>().To<SenderClient>();
            Bind<IUserClient>().To<UserClient>();
            Bind<IGiftClient>().To<GiftClient>();
            Bind<IFailedRequestQueue>().To<FailedRequestQueue>().InSingletonScope();
        }
    }
}
