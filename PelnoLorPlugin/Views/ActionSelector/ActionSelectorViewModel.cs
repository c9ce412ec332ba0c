/*
 * View model of the action selector for one order. Its first four commands each open another
 * window through WindowDIController, passing the same order id, view manager and operation
 * service. The pay command asks for a PelnoLor calculation of the order, adds each offered gift
 * and the calculated discount to one edit session, submits that session, and closes the view
 * controller session. The constructor pings the PelnoLor server and closes the session at once
 * when the ping does not succeed.
 */
using System;
using System.Linq;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using LogManager;
using PluginKernel.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin.Views.ActionSelector
{
    public class ActionSelectorViewModel : BaseViewModel
    {
        private readonly Guid OrderId;
        private readonly IViewManager _viewManager;
        private readonly ILogger Logger;

        /// <summary>
        /// Each read of a command property builds a new RelayCommand. The view argument is not
        /// used, and failures are logged instead of propagated.
        /// </summary>
        public RelayCommand<IView> GuestRegistrationCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                WindowDIController.ShowGuestRegistrationView(_viewManager, OperationService, OrderId);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
            }
        });

        public RelayCommand<IView> NewCardCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                WindowDIController.ShowNewCardView(OrderId, _viewManager, OperationService);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
            }
        });

        public RelayCommand<IView> CheckinCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                WindowDIController.ShowGuestCheckinView(OrderId, _viewManager, OperationService);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
            }
        });

        public RelayCommand<IView> PromocodeCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                WindowDIController.ShowOrderPromocodeView(OrderId, _viewManager, OperationService);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
            }
        });

        public RelayCommand<IView> PayCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                // Orders
                var order = OperationService.GetOrderById(OrderId);
                var editSession = OperationService.CreateEditSession();
                // OrderCalc fetches the order again and calls DoCalcAndAdd on it. Its response
                // drives both the gifts and the discount below.
                var calcRsp = OrderCalc();

                calcRsp.PossibleMarketingActions.ToList().ForEach(action =>
                {
                    // Actions with no rewards add nothing. Otherwise every sku of every reward
                    // becomes one gift of quantity 1 at that reward's GiftPrice, so an action with
                    // two rewards of three skus each yields up to six gifts.
                    if (action.Rewards == null) return;
                    action.Rewards.ToList().ForEach(reward =>
                    {
                        reward.Skus.ToList().ForEach(sku =>
                        {
                            // A sku with no matching product is skipped with a warning, and any
                            // other failure is logged. In both cases the remaining skus are still
                            // processed.
                            try
                            {
                                // GetMenu Item by Sku id
                                var product = OperationService.GetProductById(sku);
                                editSession.AddGift(order, product, 1, reward.GiftPrice);
                            }
                            catch (EntityNotFoundException e)
                            {
                                Logger.Warning($"When adding a gift item, no product was found with {sku}. Error: {e.Message}");
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e, e.Message);
                            }
                        });
                    });
                });

                // The discount goes into the same edit session as the gifts, so one submit applies
                // both.
                editSession.CalcAndAddPelnoLorDiscount(order, Logger, calcRsp);
                // A failed submit is logged and shown to the cashier, and the session still
                // closes, leaving the order unchanged.
                try
                {
                    // Save order
                    OperationService.SubmitChanges(OperationService.GetCredentials(), editSession);
                }
                catch (Exception e)
                {
                    Logger.Error(e, e.Message);
                    OperationService.AddErrorMessage($"Не удалось применить скидку и подарки PelnoLor. {e.Message}", "PelnoLor", TimeSpan.FromSeconds(10));
                }
                WindowDIController.GetViewController().CloseSession();
            }
            catch (Exception e)
            {
                // Failures from the order lookup, the calculation or adding the discount land
                // here. They are logged, and the session is closed without a submit.
                Logger.Error(e, e.Message);
                WindowDIController.GetViewController().CloseSession();
            }
        });

        public ActionSelectorViewModel() { }

        public ActionSelectorViewModel(Guid orderId, IViewManager viewManager, IOperationService operationService)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger("ActionSelectorViewModel");
            OrderId = orderId;
            _viewManager = viewManager;

            // Runs inside the constructor, so on failure the cashier sees a three-second error and
            // the session closes, but construction still completes.
            if (Ping.Send(PelnoLorConfig.Server).Status != System.Net.NetworkInformation.IPStatus.Success)
            {
                OperationService.AddErrorMessage("Не удалось подключиться к PelnoLor, возможно отсутствует подключение к сети интренет", "PelnoLorPlugin",
                                                 TimeSpan.FromSeconds(3));
                WindowDIController.GetViewController().CloseSession();
            }
        }

        private CalcResponce OrderCalc()
        {
            return OperationService.GetOrderById(OrderId).DoCalcAndAdd();
        }
    }
}
