/*
 * Drives a screen that issues a new discount card to a guest whose phone already has an account.
 * The phone is confirmed by an SMS code sent through SenderClient. Typing four digits that match
 * the returned code sets IsCorrectSmsCode, and a BackgroundWorker counts down 30 seconds before
 * another code may be sent. Registration then creates a user for the card number, merges it into
 * the phone's account, optionally checks the guest into an order and opens the next view. Text is
 * typed on the front's on-screen keyboard while the bound window is minimized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Resto.Front.Api;
using ConfigManager;
using LogManager;
using PelnoLorPlugin.Extensions;
using Clients.PelnoLorClients;
using Resto.Front.Api.Data.Orders;
using PelnoLorPlugin.Views.GuestProfile;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Resto.Front.Api.UI;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Net.Mail;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace PelnoLorPlugin.Views.NewCard
{
    internal class NewCardViewModel : BaseViewModel, IDisposable
    {
        private readonly ILogger Logger;
        private readonly Guid? OrderId;
        private readonly IViewManager _viewManager;
        /// <summary>
        /// True only after a four-digit entry equals the code returned by the last successful send,
        /// and every edit of Code first resets it to false.
        /// </summary>
        private bool _isCorrectSmsCode;
        /// <summary>
        /// Seconds left before another code may be sent. It is written from the worker thread
        /// during a countdown and set to 0 to end one.
        /// </summary>
        private int _numberSecondsBeforeSending;
        private string _phone;
        private string _code;
        private string _cardNumber;
        private string _resendButtonText;
        /// <summary>
        /// Holds the code returned by SenderClient for the current phone. It is cleared whenever
        /// the phone changes, so an old code cannot confirm a new number.
        /// </summary>
        private string _sendedSmsCode;
        /// <summary>
        /// The current countdown worker, which is cancelled and replaced on each successful send.
        /// </summary>
        private BackgroundWorker _sendCodeBackgroundWorker;
        public bool IsCorrectSmsCode
        {
            get => _isCorrectSmsCode;
            set
            {
                _isCorrectSmsCode = value;
                OnPropertyChanged(nameof(IsCorrectSmsCode));
            }
        }
        public int NumberSecondsBeforeSending
        {
            get => _numberSecondsBeforeSending; set
            {
                _numberSecondsBeforeSending = value;
                // This value also sets the button caption: 30 gives "30 сек.", and 0 or less
                // restores the default two-line text. CanSendSms is raised again because it
                // depends on this value.
                ResendButtonText = _numberSecondsBeforeSending > 0 ? $"{_numberSecondsBeforeSending} сек." : "Отправить\nСМС код";
                OnPropertyChanged(nameof(NumberSecondsBeforeSending));
                OnPropertyChanged(nameof(CanSendSms));
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                _phone = value;
                // A new number invalidates any sent code. The countdown is zeroed, the stored code
                // is dropped and Code is cleared, which also resets IsCorrectSmsCode.
                NumberSecondsBeforeSending = 0;
                _sendedSmsCode = string.Empty;
                Code = string.Empty;
                OnPropertyChanged(nameof(CanSendSms));
                OnPropertyChanged(nameof(Phone));
            }
        }
        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                IsCorrectSmsCode = false;
                // The entry is checked only at exactly four characters, and any other length stays
                // unconfirmed. While no code has been sent, _sendedSmsCode is empty and never
                // matches.
                if (_code?.Length == 4)
                {
                    if (_code == _sendedSmsCode)
                    {
                        OperationService.AddNotificationMessage(
                            "Код подтвержден",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );
                        IsCorrectSmsCode = true;
                        // Zeroing the countdown ends the worker loop and re-evaluates CanSendSms,
                        // which stays false while the code is confirmed.
                        NumberSecondsBeforeSending = 0;
                    }
                    else
                    {
                        OperationService.AddErrorMessage(
                            "Неверный СМС код",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );
                        IsCorrectSmsCode = false;
                    }
                }
                OnPropertyChanged(nameof(Code));
            }
        }
        public string CardNumber
        {
            get => _cardNumber; set
            {
                _cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }
        public string ResendButtonText
        {
            get => _resendButtonText; set
            {
                _resendButtonText = value;
                OnPropertyChanged(nameof(ResendButtonText));
            }
        }

        /// <summary>
        /// Sending is allowed once the countdown is over, the code is not yet confirmed and the
        /// phone has at least 10 characters. A null phone yields false through the lifted
        /// comparison.
        /// </summary>
        public bool CanSendSms => _numberSecondsBeforeSending <= 0 && !IsCorrectSmsCode && _phone?.Length >= 10;
        /// <summary>
        /// Each read of this property builds a new command object. The view argument is ignored and
        /// the session is closed through the controller.
        /// </summary>
        public RelayCommand<IView> CloseCommand => new RelayCommand<IView>(view =>
            {
                WindowDIController.GetViewController().CloseSession();
            });
        public RelayCommand<IView> ShowPhoneKeyboardCommand => new RelayCommand<IView>(input =>
        {
            try
            {
                // The window is minimized while the keyboard is open and is restored in finally,
                // whatever the keyboard returns or throws.
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                // Plus signs are stripped before editing and input is capped at 12 characters. A
                // null result keeps the previous number, while any exception clears it through the
                // Phone setter.
                Phone = _viewManager.ShowKeyboard("Введите номер телефона", Phone.Replace("+",""), false, 12, false, false) ?? Phone;
            }
            catch (Exception)
            {
                Phone = string.Empty;
            }
            finally
            {
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                // Normal is set once more from a task after 0.1 s, a second restore following the
                // immediate one.
                new System.Threading.Tasks.Task(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.1));
                    input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                }).Start();
            }
        });
        public RelayCommand<IView> ShowSmsCodeKeyboardCommand => new RelayCommand<IView>(input =>
        {
            try
            {
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                // Input is limited to 4 characters, the length at which the Code setter compares
                // it with the sent code.
                Code = _viewManager.ShowKeyboard("Введите код из СМС", Code, false, 4, false, false) ?? Code;
            }
            catch (Exception)
            {
                Code = string.Empty;
            }
            finally
            {
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                new System.Threading.Tasks.Task(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.1));
                    input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                }).Start();
            }
        });
        public RelayCommand<IView> ShowCardNumberKeyboardCommand => new RelayCommand<IView>(input =>
        {
            try
            {
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                // Input is capped at 10 characters, the exact length that RegButtonCommand
                // requires before it is enabled.
                CardNumber = _viewManager.ShowKeyboard("Введите номер карты", CardNumber, false, 10, false, false) ?? CardNumber;
            }
            catch (Exception)
            {
                CardNumber = string.Empty;
            }
            finally
            {
                input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                new System.Threading.Tasks.Task(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.1));
                    input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                }).Start();
            }
        });
        /// <summary>
        /// Clearing goes through the Phone setter, so the code, the stored SMS code and the
        /// countdown are reset too.
        /// </summary>
        public RelayCommand ClearingInputCommand => new RelayCommand(input => Phone = string.Empty, input => !string.IsNullOrEmpty(Phone));
        /// <summary>
        /// This command is available only with an order, and it returns to the action selector for
        /// that order.
        /// </summary>
        public RelayCommand BackCommand => new RelayCommand(o => WindowDIController.ShowActionSelectorView(OrderId.Value, _viewManager, OperationService), (o) => OrderId.HasValue);

        /// <summary>
        /// Runs the whole registration and is enabled only after SMS confirmation with a
        /// 10-character card number. Each failed step shows a message and stops before the later
        /// ones, and any exception is logged and shown for 10 seconds.
        /// </summary>
        public RelayCommand RegButtonCommand => new RelayCommand(o =>
            {
                try
                {
                    // A failed ping of the configured server aborts before any client call is
                    // made.
                    if (Ping.Send(PelnoLorConfig.Server).Status != IPStatus.Success)
                    {
                        OperationService.AddErrorMessage(
                            "Не удалось подключиться к PelnoLor, возможно отсутствует подключение к сети интренет",
                            "PelnoLorPlugin",
                            TimeSpan.FromSeconds(3)
                        );
                        return;
                    }

                    // The phone must already belong to an account, because the card is attached to
                    // that account rather than used to create a new guest.
                    var info = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, _phone));
                    if (info.Status != ResponceStatus.ok)
                    {
                        OperationService.AddErrorMessage(
                            $"Не найден аккаунт для номера {_phone}. Необходимо зарегистрировать гостя.",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );
                        return;
                    }
                    
                    // A user holding only the card number is created first, and a non-ok status is
                    // reported as the card being taken.
                    var addResult = UserClient.AddUser(new Dictionary<UserIdParam, object>
                    {
                        { UserIdParam.discount_card_no, _cardNumber }
                    });

                    if (addResult.Status != ResponceStatus.ok)
                    {
                        OperationService.AddErrorMessage(
                            $"Номер карты {_cardNumber} уже занят.",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );
                        return;
                    }

                    // That card user is then merged into the phone's account, leaving the card on
                    // the existing guest.
                    var mergeResult = UserClient.MergeUsers(new KeyValuePair<MergeFromUserParam, object>(MergeFromUserParam.from_discount_card_no, _cardNumber),
                        new KeyValuePair<MergeToUserParam, object>(MergeToUserParam.to_phone, _phone));

                    if (mergeResult.Status != ResponceStatus.ok)
                    {
                        OperationService.AddErrorMessage(
                            $"Не удалось зарегистрировать новую карту гостя",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );
                        return;
                    }
                    info = mergeResult;



                    OperationService.AddNotificationMessage(
                            $"Новая карта зарегистрирована",
                            "PelnoLor",
                            TimeSpan.FromSeconds(3)
                        );

                    if (OrderId.HasValue)
                    {
                        IOrder order = OperationService.GetOrderById(OrderId.Value);
                        // Guest data is read again after the merge, so check-in gets the current
                        // origin id, confirmed points and names. SMS verification is skipped
                        // because the code was already confirmed on this screen.
                        info = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, _phone));
                        order.CheckIn(new Clients.PelnoLorClients.Models.UserCheckinData { IsNeedSmsVerification = false, UserPhone = _phone, OriginId = info.OriginUserId, TotalPoints = info.Points.Confirmed  ,FirstName = info.FirstName, MiddleName = info.MiddleName});
                    }
                    // Order guest info opens only with an order and all three name parts filled.
                    // Otherwise the profile view opens, which is always the path without an order.
                    if (OrderId.HasValue
                        && !string.IsNullOrWhiteSpace(info.FirstName)
                        && !string.IsNullOrWhiteSpace(info.LastName)
                        && !string.IsNullOrWhiteSpace(info.MiddleName))
                        WindowDIController.ShowOrderGuestInfoView(OrderId.Value, _viewManager, OperationService);
                    else
                        WindowDIController.ShowGuestProfileView(_phone, _viewManager, OperationService, OrderId);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, ex.Message);
                    OperationService.AddErrorMessage(
                        $"Неудалось выдать новую карту. {ex.Message}",
                        "PelnoLor",
                        TimeSpan.FromSeconds(10)
                    );
                }
            }, o => IsCorrectSmsCode && CardNumber?.Length == 10);
        /// <summary>
        /// A successful send replaces the stored code, cancels the previous countdown worker and
        /// starts a fresh one.
        /// </summary>
        public RelayCommand<System.Windows.Controls.Button> SendCodeButtonCommand => new RelayCommand<System.Windows.Controls.Button>(o =>
        {
            var responce = SenderClient.SendSmsCode(_phone);
            if (responce.Status == ResponceStatus.ok)
            {
                OperationService.AddNotificationMessage(
                        $"Смс код отправлен",
                        "PelnoLor",
                        TimeSpan.FromSeconds(10)
                );

                _sendedSmsCode = responce.SmsCode;
                _sendCodeBackgroundWorker?.CancelAsync();
                _sendCodeBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                _sendCodeBackgroundWorker.DoWork += SendCodeBackgroundWorkerAction;
                _sendCodeBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                // On a failed send the stored code and the countdown are left as they were.
                OperationService.AddErrorMessage(
                        $"Смс код не был отправлен",
                        "PelnoLor",
                        TimeSpan.FromSeconds(3)
                );
            }
        });

        /// <summary>
        /// Sets only the field defaults, leaving OperationService, Logger, OrderId and the view
        /// manager unset.
        /// </summary>
        public NewCardViewModel()
        {
            _numberSecondsBeforeSending = 0;
            _phone = string.Empty;
            _code = string.Empty;
            _cardNumber = string.Empty;
            _resendButtonText = "Отправить\nСМС код";
        }
        /// <summary>
        /// The order id and view manager are optional. Without an order, BackCommand is disabled
        /// and registration skips check-in.
        /// </summary>
        public NewCardViewModel(IOperationService operationService, Guid? orderId = null, IViewManager viewManager = null)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger(nameof(NewCardViewModel));
            OrderId = orderId;
            _viewManager = viewManager;
            _numberSecondsBeforeSending = 0;
            _phone = string.Empty;
            _code = string.Empty;
            _cardNumber = string.Empty;
            _resendButtonText = "Отправить\nСМС код";
        }
        /// <summary>
        /// Runs on the worker's thread, so property changes are raised from there. Starting at 30,
        /// each one-second tick decrements once and reaches 0 after about 30 seconds, when the
        /// caption reverts. A confirmed code also ends the loop by setting the value to 0.
        /// </summary>
        public void SendCodeBackgroundWorkerAction(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A worker replaced by a new sending stops without touching the new countdown.
                var worker = (BackgroundWorker)sender;
                NumberSecondsBeforeSending = 30;
                while (NumberSecondsBeforeSending > 0 && !worker.CancellationPending)
                {
                    Thread.Sleep((int)TimeSpan.FromSeconds(1).TotalMilliseconds);
                    if (!worker.CancellationPending) NumberSecondsBeforeSending--;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
        }
        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the countdown worker is released, and only on explicit disposal, so the finalizer
        /// path releases nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _sendCodeBackgroundWorker?.Dispose();
            }
        }
        ~NewCardViewModel()
        {
            Dispose(false);
        }
        #endregion IDisposable Support
    }
}
