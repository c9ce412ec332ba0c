/*
 * Adds a button to the front UI that opens the Norvimex client configuration editor. Each click
 * resolves the configuration from ConfigDIController's kernel, shows the editor on a separate STA
 * thread and waits for that thread to finish. The view controller session is closed afterwards
 * even when the editor throws. Dispose releases the button handle and the file logger.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using System.Threading;
using PridaRel.Models;
using ConfigManager;
using Ninject;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using Serilog;

namespace PelnoLorPlugin.Processors
{ 
    internal class NorvimexConfigEditProcessor : IDisposable
    {
        /// <summary>
        /// Handle returned by AddButton, released in Dispose.
        /// </summary>
        private readonly IDisposable subscription;
        private ILogger Logger;

        internal NorvimexConfigEditProcessor()
        {
            subscription = PluginContext.Integration.AddButton(
                new Button(
                    "Конфигурация клиента Norvimex",
                    Edit));
        }

        private void Edit(IViewManager vm, IReceiptPrinter arg)
        {
            try
            {
                var norvimexConfig = ConfigDIController.Kernel.Get<INorvimexClientConfig>();
                // The file logger is created on the first click, so Logger is null until the
                // button has been pressed once; later clicks reuse it.
                Logger ??= new LoggerConfiguration()
                    .WriteTo.File("norvimex_log.txt")
                    .CreateLogger();

                var thread = new Thread(() =>
                {
                    try
                    {
                        WindowDIController.ShowNorvimexConfigEditor(norvimexConfig, vm);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, e.Message);
                    }
                    finally
                    {
                        WindowDIController.GetViewController().CloseSession();
                    }
                });
                // WPF windows need a single-threaded apartment thread. Join then blocks the button
                // handler until the editor thread ends.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
            }
            catch (Exception e)
            {
                // Catches failures that happen before or while starting the thread, such as
                // resolving the configuration, which the editor thread's own handler cannot see.
                Console.WriteLine(e.Message);
            }
        }

        public void Dispose()
        {
            subscription.Dispose();
            (Logger as IDisposable)?.Dispose();
        }
    }
}
