/*
 * Starts the plugin's background work by creating a WorkerInitializer and holding it in a
 * disposable group, logging the start and any failure. Disposing the plugin disposes that group,
 * which ends the worker's lifetime.
 */
using System;
using System.Reactive.Disposables;
using LogManager;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Workers;

namespace AutoClosingPlugin
{
    [UsedImplicitly]
    [PluginLicenseModuleId(21016318)]
    public sealed class Plugin : IFrontPlugin, IDisposable
    {
        private readonly ILogger Logger;
        private readonly CompositeDisposable Subscriptions;
        public Plugin()
        {
            Logger = LogDIController.GetLogger(nameof(Plugin));
            try
            {
                Logger.Info("Starting...");
                // Adding the WorkerInitializer to the composite ties its lifetime to the plugin.
                Subscriptions = new CompositeDisposable
                {
                    new WorkerInitializer()
                };
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, ex.Message);
                // Rethrowing after logging means a failed start leaves no plugin instance.
                throw;
            }
        }

        public void Dispose()
        {
            Logger.Info("Stop...");
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && Subscriptions != null)
            {
                Subscriptions.Dispose();
            }
        }

        ~Plugin()
        {
            // Passing false skips the composite, so the finalizer releases nothing.
            Dispose(false);
        }
    }
}
