/*
 * Screen navigation. Each Show method captures its arguments in a view model factory and hands it
 * to Show. Show builds the view from the window kernel and sets the model as DataContext only when
 * the view controller reaches it. A call made while no view is current enters the blocking dialog
 * loop of StartSession. A call made from inside a showing screen queues the next screen and closes
 * the current one, and the running loop then builds that next screen.
 */
using System;
using Ninject;
using NinjectKernel;
using PelnoLorPlugin.Modules;
using PelnoLorPlugin.Views;
using PelnoLorPlugin.Views.ActionSelector;
using PelnoLorPlugin.Views.GuestCheckin;
using PelnoLorPlugin.Views.GuestProfile;
using PelnoLorPlugin.Views.GuestRegistration;
using PelnoLorPlugin.Views.NewCard;
using PelnoLorPlugin.Views.NorvimexConfig;
using PelnoLorPlugin.Views.OrderGuestInfo;
using PelnoLorPlugin.Views.OrderPromocode;
using PridaRel.Models;
using Resto.Front.Api;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin
{
    /// <summary>
    /// Opens the plug-in's screens: each view comes from the window kernel, gets its view model as
    /// DataContext and is shown through the one view controller, which starts a session when none
    /// is open and otherwise replaces the current view.
    /// </summary>
    public static class WindowDIController
    {
        /// <summary>
        /// Built once for the process; the view controller and every view come from this kernel.
        /// </summary>
        private static readonly DIController<WindowDIModule> DIController = new DIController<WindowDIModule>();

        /// <summary>
        /// Each call asks the kernel again; whether calls share one controller is decided by the
        /// binding in WindowDIModule.
        /// </summary>
        public static IViewController GetViewController() => DIController.Kernel.Get<IViewController>();

        public static void ShowActionSelectorView(Guid orderId, IViewManager viewManager, IOperationService operationService) =>
            Show<IActionSelectorView>(() => new ActionSelectorViewModel(orderId, viewManager, operationService));

        public static void ShowGuestRegistrationView(IViewManager viewManager, IOperationService operationService, Guid orderId) =>
            Show<IGuestRegistrationView>(() => new GuestRegistrationViewModel(operationService, orderId, viewManager));

        public static void ShowNewCardView(Guid orderId, IViewManager viewManager, IOperationService operationService) =>
            Show<INewCardView>(() => new NewCardViewModel(operationService, orderId, viewManager));

        public static void ShowGuestCheckinView(Guid orderId, IViewManager viewManager, IOperationService operationService) =>
            Show<IGuestCheckinView>(() => new GuestCheckinViewModel(orderId, viewManager, operationService));

        public static void ShowOrderPromocodeView(Guid orderId, IViewManager viewManager, IOperationService operationService) =>
            Show<IOrderPromocodeView>(() => new OrderPromocodeViewModel(orderId, viewManager, operationService));

        public static void ShowOrderGuestInfoView(Guid orderId, IViewManager viewManager, IOperationService operationService) =>
            Show<IOrderGuestInfoView>(() => new OrderGuestInfoViewModel(orderId, viewManager, operationService));

        public static void ShowGuestProfileView(string phone, IViewManager viewManager, IOperationService operationService, Guid? orderId) =>
            Show<IGuestProfileView>(() => new GuestProfileViewModel(phone, viewManager, operationService, orderId));

        public static void ShowNorvimexConfigEditor(INorvimexClientConfig config, IViewManager viewManager) =>
            Show<INorvimexConfigView>(() => new NorvimexConfigViewModel(config));

        /// <summary>
        /// The view model factory runs inside Create, so the model's constructor and its service
        /// calls run within the controller's loop and may close the session before the view shows.
        /// </summary>
        private static void Show<TView>(Func<object> viewModel) where TView : IView
        {
            IView Create()
            {
                var view = DIController.Kernel.Get<TView>();
                view.DataContext = viewModel();
                return view;
            }

            var viewController = GetViewController();
            // No current view means no screen is showing; StartSession then blocks this caller
            // until the whole session ends.
            if (viewController.CurrentView == null)
            {
                viewController.StartSession(Create);
            }
            else
            {
                // Returns at once; the loop already running in StartSession shows the new view
                // after the current one closes.
                viewController.ShowView(Create);
            }
        }
    }
}
