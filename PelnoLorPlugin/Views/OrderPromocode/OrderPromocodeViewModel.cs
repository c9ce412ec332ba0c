/*
 * Drives the promocode step for one order: the code is looked up through PromocodeClient, priced
 * against the order's cart through PurchaseClient, and only then may the order be paid. Only the
 * order id is kept, and commands that need the order read it again by id. A successful apply sets
 * IsPromoCodeApplied, which flips the button caption and enables PayCommand; changing the code
 * clears it. Pay and Close both recalculate the order, add the PelnoLor discount to one edit
 * session and submit it. Pay also stores the code on the order and adds reward gifts first.
 */
using LogManager;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using System;
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Models;
using System.Windows;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Enums;
using System.Collections.Generic;
using System.Linq;
using PluginKernel.Extensions;
using System.Threading.Tasks;
using Resto.Front.Api;
using System.Resources;
using Resto.Front.Api.Editors;

namespace PelnoLorPlugin.Views.OrderPromocode
{
    internal class OrderPromocodeViewModel : BaseViewModel
    {
        #region Constructors
        public OrderPromocodeViewModel()
        {
            Logger = LogDIController.GetLogger(nameof(OrderPromocodeViewModel));
            IsPromoCodeApplied = false;
        }

        /// <summary>
        /// OperationService has to be assigned before the order lookup that follows. The code
        /// already stored on the order goes through the Promocode setter, so it is handled like
        /// typed input.
        /// </summary>
        public OrderPromocodeViewModel(Guid orderGuid, IViewManager viewManager, IOperationService operationService) : this()
        {
            OperationService = operationService;
            var order = OperationService.GetOrderById(orderGuid);

            IsPromoCodeApplied = false;
            OrderId = orderGuid;
            _viewManager = viewManager;
            Promocode = order.GetPromocode();
        }

        #endregion

        #region Properties
        private readonly ILogger Logger;

        private readonly Guid OrderId;
        private readonly IViewManager _viewManager;

        private string _promocode;
        /// <summary>
        /// The setter takes one of three paths. While _clear is armed, the applied flag is reset
        /// and every copy of the previous code is removed from the incoming value, which then
        /// becomes the stored code. For example, previous "SALE" and incoming "SALE10" store "10".
        /// If the previous code is empty, the stored code is kept as it was. Either way the flag is
        /// disarmed. A value containing a line break is not stored: it arms _clear and applies the
        /// code already stored. Any other value is stored as is.
        /// </summary>
        public string Promocode
        {
            get { return _promocode; }
            set
            {
                if (_clear)
                {
                    IsPromoCodeApplied = false;
                    if (_promocode?.Length > 0)                      
                    {
                        _promocode = value.Replace(_promocode, string.Empty);
                    }
                    _clear = false;
                }
                else if (value.Contains("\n"))
                {
                    _clear = true;
                    ApplyPromocodeCommand.Execute(null);
                }
                else
                {
                    // An edited code has to be applied again before paying.
                    if (value != _promocode) IsPromoCodeApplied = false;
                    _promocode = value;
                }

                OnPropertyChanged(nameof(Promocode));
            }
        }

        private bool _isPromoCodeApplied;
        /// <summary>
        /// Each write also sets PromocodeButtonText to one of two captions and raises change
        /// notices for both, so the caption follows the flag. PayCommand's can-execute reads the
        /// same backing field.
        /// </summary>
        public bool IsPromoCodeApplied
        {
            get { return _isPromoCodeApplied; }
            set
            {
                _isPromoCodeApplied = value;
                OnPropertyChanged(nameof(IsPromoCodeApplied));
                PromocodeButtonText = _isPromoCodeApplied ? "Отменить" : "Применить";
                OnPropertyChanged(nameof(PromocodeButtonText));

            }
        }

        /// <summary>
        /// Armed after a keyboard entry or a line break, so that the next Promocode assignment
        /// takes the stripping branch, which disarms it.
        /// </summary>
        private bool _clear;
        public string PromocodeButtonText { get; private set; }
        #endregion

        #region Commands
        /// <summary>
        /// Enabled only while a code is entered. Clearing goes through the setter, so the change
        /// also resets the applied flag.
        /// </summary>
        public RelayCommand ClearingInputCommand
        {
            get
            {
                return new RelayCommand
                (
                    input =>
                    {
                        Promocode = string.Empty;
                    },
                    input => !string.IsNullOrEmpty(Promocode)
                );
            }
        }

        /// <summary>
        /// Each read builds a new command. Every failed check shows an error for three seconds and
        /// returns with the applied flag unchanged. Only the first search hit is checked, and a
        /// CanBeApplied of null counts as not applicable.
        /// </summary>
        public RelayCommand ApplyPromocodeCommand
        {
            get
            {
                return new RelayCommand
                (
                    o =>
                    {
                        var order = OperationService.GetOrderById(OrderId);
                        var searchPromocodeResponce = PromocodeClient.SearchPromocode(Promocode);

                        if (searchPromocodeResponce.Status != ResponceStatus.ok)
                        {
                            OperationService.AddErrorMessage("Данный промокод не найден",
                                nameof(PelnoLorPlugin), TimeSpan.FromSeconds(3));
                            return;
                        }

                        if (searchPromocodeResponce.Promocodes == null || !searchPromocodeResponce.Promocodes.Any())
                        {
                            OperationService.AddErrorMessage("Данный промокод не найден",
                                nameof(PelnoLorPlugin), TimeSpan.FromSeconds(3));
                            return;
                        }

                        if (searchPromocodeResponce.Promocodes.First().CanBeApplied != true)
                        {
                            OperationService.AddErrorMessage("Данный промокод не доступен к применению",
                                nameof(PelnoLorPlugin), TimeSpan.FromSeconds(3));
                            return;
                        }

                        // Prices the current cart with this single code. The flag is set and
                        // success is reported only after this call returns.
                        var calc = PurchaseClient.Calc(new Dictionary<CalcParam, object>
                        {
                            { CalcParam.cart, order.Items.GetCart() },
                            { CalcParam.promocodes, new string[] { Promocode } }
                        });

                        CheckMarketingActionsGifts(calc);

                        IsPromoCodeApplied = true;
                        OperationService.AddNotificationMessage("Промокод успешно применен",
                                nameof(PelnoLorPlugin), TimeSpan.FromSeconds(3));
                    },
                    o => !string.IsNullOrEmpty(Promocode)
                );
            }
        }

        /// <summary>
        /// Minimizes the view while the on-screen keyboard is open, and restores it in the finally
        /// block whether the keyboard returns or throws.
        /// </summary>
        public RelayCommand<IView> ShowPromocodeKeyboardCommand
        {
            get
            {
                return new RelayCommand<IView>
                (input =>
                {
                    try
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);

                        // A null result keeps the current code. The value is assigned before
                        // _clear is armed, so a line break in it still triggers applying.
                        Promocode = _viewManager.ShowKeyboard(
                            "Введите промокод",
                            Promocode,
                            false,
                            1000,
                            false,
                            false
                        ) ?? Promocode;

                        _clear = true;
                    }
                    catch (Exception)
                    {
                        // A failed keyboard call leaves the code empty.
                        Promocode = string.Empty;
                    }
                    finally
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        // The restore is repeated once more from a background task after 100 ms,
                        // again through the view's dispatcher.
                        var task = new System.Threading.Tasks.Task(() =>
                        {
                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0.1));
                            input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        });

                        task.Start();
                    }

                });
            }
        }

        /// <summary>
        /// Opens the action selector for the same order; this window is not closed here.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand
                (
                    o =>
                    {
                        WindowDIController.ShowActionSelectorView(OrderId, _viewManager, OperationService);
                    }
                );
            }
        }

        /// <summary>
        /// Leaves without adding gifts or storing the code: the order is recalculated and only the
        /// PelnoLor discount is submitted. A failed submit is logged and shown for ten seconds, and
        /// the view closes either way.
        /// </summary>
        public RelayCommand<IView> CloseCommand
        {
            get
            {
                return new RelayCommand<IView>
                (
                    view =>
                    {
                        var order = OperationService.GetOrderById(OrderId);
                        var calcResponce = OrderCalc();
                        var editSession = OperationService.CreateEditSession();

                        editSession.CalcAndAddPelnoLorDiscount(order, Logger, calcResponce);

                        try
                        {
                            OperationService.SubmitChanges(OperationService.GetCredentials(), editSession);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex, ex.Message);
                            OperationService.AddErrorMessage($"Не удалось применить скидку и подарки PelnoLor. {ex.Message}", "PelnoLor", TimeSpan.FromSeconds(10));
                        }

                        view.Close();
                    }
                );
            }
        }

        /// <summary>
        /// Enabled only after a successful apply. The code is stored on the order before the
        /// calculation. Gifts and the discount go into one edit session and are submitted in one
        /// call. On failure the error is logged and shown, and the view still closes.
        /// </summary>
        public RelayCommand<IView> PayCommand
        {
            get
            {
                return new RelayCommand<IView>
                (
                    view =>
                    {
                        var order = OperationService.GetOrderById(OrderId);
                        order.SetPromocode(Promocode);
                        var calcResponce = OrderCalc();
                        var editSession = OperationService.CreateEditSession();

                        AddMarketingActionsGifts(order, calcResponce, editSession);
                        editSession.CalcAndAddPelnoLorDiscount(order, Logger, calcResponce);

                        try
                        {
                            OperationService.SubmitChanges(OperationService.GetCredentials(), editSession);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex, ex.Message);
                            OperationService.AddErrorMessage($"Не удалось применить скидку и подарки PelnoLor. {ex.Message}", "PelnoLor", TimeSpan.FromSeconds(10));
                        }

                        view.Close();
                    },
                    view => _isPromoCodeApplied
                );
            }
        }
        #endregion

        /// <summary>
        /// Returns true when any possible action has a non-empty reward list, skipping actions
        /// whose rewards are null. It only inspects the calculation.
        /// </summary>
        private bool CheckMarketingActionsGifts(CalcResponce calc)
        {
            bool result = false;
            calc.PossibleMarketingActions.ToList().ForEach(action =>
            {
                var rewards = action.Rewards;
                if (rewards == null)
                    return;

                rewards.ToList().ForEach(reward =>
                {
                    result = true;
                });
            });
            return result;
        }

        /// <summary>
        /// For each reward SKU, adds one item at the reward's gift price to the first guest (null
        /// when there is none) in the first course. A SKU with no product is logged as a warning
        /// and skipped. Other per-SKU errors are logged and the loop goes on. The outer catch logs
        /// failures outside that block, which stop the remaining rewards. Returns true if at least
        /// one item was added.
        /// </summary>
        private bool AddMarketingActionsGifts(IOrder order, CalcResponce calc, IEditSession editSession)
        {
            bool result = false;

            try
            {
                calc.PossibleMarketingActions.ToList().ForEach(action =>
                {
                    var rewards = action.Rewards;
                    if (rewards == null)
                        return;

                    rewards.ToList().ForEach(reward =>
                    {
                        reward.Skus.ToList().ForEach(sku =>
                        {
                            try
                            {
                                var product = OperationService.GetProductById(sku);
                                var guest = order.Guests.AsEnumerable().FirstOrDefault();
                                editSession.AddOrderProductItem(
                                    1, product, order, guest, null, Resto.Front.Api.Data.Orders.OrderItemCourse.First, reward.GiftPrice);

                                result = true;
                            }
                            catch (EntityNotFoundException entityNotFoundEx)
                            {
                                Logger.Warning($"When adding a gift item, no product was found with {sku}. Error: {entityNotFoundEx.Message}");
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex, ex.Message);
                            }
                        });
                    });
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Reads the order afresh by id, so the calculation reflects edits made since the window
        /// opened.
        /// </summary>
        private CalcResponce OrderCalc()
        {
            return OperationService.GetOrderById(OrderId).DoCalcAndAdd();
        }
    }
}
