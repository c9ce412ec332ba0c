/*
 * Registers the plugin's dependency bindings with Ninject. The three front API services come from
 * PluginContext while a plugin context is available. Otherwise they fall back to the NonContext
 * implementations. RestSharp objects, the ping service and the clock wrapper use plain bindings.
 */
using NinjectKernel.Modules.Models;
using NinjectKernel.Wrappers;
using Ninject.Modules;
using Resto.Front.Api;
using RestSharp;
using RestSharp.Authenticators;

namespace NinjectKernel.Modules;

internal class PluginDIModule : NinjectModule
{

    /// <inheritdoc />
    public override void Load()
    {
        // Resto.Front.Api.ILog
        Bind<ILog>().ToMethod(context =>
        {
            // PluginContext is read again on each resolve, and an InvalidOperationException from
            // that read yields a NonContextLog instead of failing the resolution.
            try
            {
                return PluginContext.Log;
            }
            catch (System.InvalidOperationException)
            {
                return new NonContextLog();
            }
        });

        // Resto.Front.Api.IOperationService
        Bind<IOperationService>().ToMethod(context =>
        {
            try
            {
                return PluginContext.Operations;
            }
            catch (System.InvalidOperationException)
            {
                return new NonContextOperationService();
            }
        });

        // Resto.Front.Api.INotificationService
        Bind<INotificationService>().ToMethod(context =>
        {
            try
            {
                return PluginContext.Notifications;
            }
            catch (System.InvalidOperationException)
            {
                return new NonContextNotificationService();
            }
        });
        
        // A fresh RestClient and RestRequest are built on each resolution, so separate consumers
        // never share request state.
        Bind<RestClient>().ToMethod(context => new RestClient());
        Bind<RestRequest>().ToMethod(context => new RestRequest());
        Bind<IPing>().To<Ping>();
        Bind<IDateTimeOffset>().To<Wrappers.DateTimeOffset>();
    }
}
