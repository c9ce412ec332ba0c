/*
 * Registers the plugin's window bindings in a Ninject module: one shared view controller, an
 * implementation class for each view interface, and an operation service supplied by a factory
 * method. When a kernel that loads this module resolves one of these interfaces, it gets the class
 * bound here.
 */
using System;
using PridaRel.Models;
using Ninject;
using Ninject.Activation;
using Ninject.Modules;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using PelnoLorPlugin;
using PelnoLorPlugin.Views.ActionSelector;
using PelnoLorPlugin.Views.NorvimexConfig;
using PelnoLorPlugin.Views.GuestCheckin;
using PelnoLorPlugin.Views.GuestProfile;
using PelnoLorPlugin.Views.GuestRegistration;
using PelnoLorPlugin.Views.NewCard;
using PelnoLorPlugin.Views.OrderGuestInfo;
using PelnoLorPlugin.Views.OrderPromocode;

namespace PelnoLorPlugin.Modules
{
    internal class WindowDIModule : NinjectModule
    {
        public override void Load()
        {
            // InSingletonScope makes the kernel return one ViewController instance for every
            // request. The view bindings below have no scope, so each resolution creates a new
            // window.
            Bind<IViewController>().To<ViewController>().InSingletonScope();
            Bind<IActionSelectorView>().To<ActionSelectorView>();
            Bind<IGuestCheckinView>().To<GuestCheckinView>();
            Bind<IGuestProfileView>().To<GuestProfileView>();
            Bind<IGuestRegistrationView>().To<GuestRegistrationView>();
            Bind<IOrderPromocodeView>().To<OrderPromocodeView>();
            Bind<INewCardView>().To<NewCardView>();
            Bind<IOrderGuestInfoView>().To<OrderGuestInfoView>();
            Bind<INorvimexConfigView>().To<NorvimexConfigView>();  
            Bind<IOperationService>().ToMethod(GetOperationService);
            // Runs on every IOperationService resolution. If reading PluginContext.Operations
            // throws InvalidOperationException, a NonContextOperationService is returned, so
            // resolution still succeeds.
            IOperationService GetOperationService(IContext context)
            {
                try
                {
                    return PluginContext.Operations;
                }
                catch (InvalidOperationException)
                {
                    return new NinjectKernel.Modules.Models.NonContextOperationService();
                }
            }  
        }
    }
}
