/*
 * Registers a guest by phone number. The user enters the number on an on-screen keyboard, an SMS
 * code is sent, and the code the user types is compared locally with the code the server returned;
 * only after a match is registration enabled. Registration pings the server and looks the phone
 * up. Depending on whether the phone already has an account and whether a card number was entered,
 * it then creates a user, creates one with a card, or creates a card account and merges it into
 * the phone's account. When an order id was given, the resulting user is checked in to that order
 * before the guest profile view opens. A background worker runs a 30-second countdown that blocks
 * resending.
 */
using System;
using System.ComponentModel;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using PelnoLorPlugin.Views.GuestProfile;
using Ninject;
using Ninject.Parameters;
using LogManager;
using Clients.PelnoLorClients;
using Clients.PelnoLorClients.Enums;
using Clients;
using Clients.PelnoLorClients.Models;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using Resto.Front.Api.Data.Orders;
using Clients.PelnoLorClients.Extensions;
using NinjectKernel;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace PelnoLorPlugin.Views.GuestRegistration
{
    class GuestRegistrationViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Shown on the resend button whenever the countdown is zero or below; the constructors
        /// also set it as the starting text.
        /// </summary>
        private const string SendSmsButtonDefaultText = "Отправить\nСМС код";

        private readonly ILogger Logger;

        /// <summary>
        /// Null when registration is not tied to an order; BackCommand is then disabled and the
        /// order check-in step is skipped.
        /// </summary>
        private readonly Guid? OrderId;

        /// <summary>
        /// Null if the second constructor gets no view manager, and never set by the parameterless
        /// constructor; the keyboard commands and navigation use it.
        /// </summary>
        private readonly IViewManager _viewManager;

        /// <summary>
        /// Becomes true only when a four-character Code equals the last received SMS code; it
        /// enables RegButtonCommand and makes CanSendSms false.
        /// </summary>
        private bool _isCorrectSmsCode;

        private int _numberSecondsBeforeSending;

        private string _phone;

        private string _code;

        private string _cardNumber;

        private string _resendButtonText;

        /// <summary>
        /// The code returned by the last successful send. It is cleared whenever Phone changes, so
        /// a code received for one number cannot verify another.
        /// </summary>
        private string _sendedSmsCode;

        /// <summary>
        /// The countdown worker of the latest successful send; each new send cancels and replaces
        /// it.
        /// </summary>
        private BackgroundWorker _sendCodeBackgroundWorker;

        public bool IsCorrectSmsCode
        {
            get
            {
                return _isCorrectSmsCode;
            }
            set
            {
                _isCorrectSmsCode = value;
                OnPropertyChanged(nameof(IsCorrectSmsCode));
            }
        }

        public int NumberSecondsBeforeSending
        {
            get
            {
                return _numberSecondsBeforeSending;
            }
            set
            {
                _numberSecondsBeforeSending = value; 
                // Derives the button text: 30 gives "30 сек.", while 0 or -1 gives the default
                // text. CanSendSms is raised too because it depends on this count.
                ResendButtonText = _numberSecondsBeforeSending > 0 ? $"{_numberSecondsBeforeSending} сек." : SendSmsButtonDefaultText;
                OnPropertyChanged(nameof(NumberSecondsBeforeSending));
                OnPropertyChanged(nameof(CanSendSms));
            }
        }

        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
                // Any new phone resets the countdown, forgets the sent code and clears Code, which
                // also resets IsCorrectSmsCode, so verification always starts over for the new
                // number.
                NumberSecondsBeforeSending = 0;
                _sendedSmsCode = string.Empty;
                Code = string.Empty;
                OnPropertyChanged(nameof(CanSendSms));
                OnPropertyChanged(nameof(Phone));
            }
        }

        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
                // Every assignment first drops verification, and only a four-character value is
                // checked. For example, "123" stays unverified with no message, while "1234" equal
                // to _sendedSmsCode is confirmed. Before any code has been received, no value can
                // match.
                IsCorrectSmsCode = false;
                
                if (_code?.Length == 4)
                    if (_code == _sendedSmsCode)
                    {
                        OperationService.AddNotificationMessage("Код подтвержден", "PelnoLor", TimeSpan.FromSeconds(3));
                        IsCorrectSmsCode = true;
                        // IsCorrectSmsCode is already true here, so the CanSendSms notification
                        // raised by this setter sees sending as blocked even though the countdown
                        // is zero.
                        NumberSecondsBeforeSending = 0;
                    }
                    else
                    {
                        OperationService.AddErrorMessage("Неверный СМС код", "PelnoLor", TimeSpan.FromSeconds(3));
                        IsCorrectSmsCode = false;
                    }
                
                OnPropertyChanged(nameof(Code));
            }
        }

        public string CardNumber
        {
            get
            {
                return _cardNumber;
            }
            set
            {
                _cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }

        public string ResendButtonText
        {
            get
            {
                return _resendButtonText;
            }
            set
            {
                _resendButtonText = value;
                OnPropertyChanged(nameof(ResendButtonText));
            }
        }

        public bool CanSendSms
        {
            get
            {
                // All three conditions must hold. For example, an 11-character phone with no
                // countdown and no verified code allows sending. A null phone gives a lifted
                // comparison that is false.
                return _numberSecondsBeforeSending <= 0 && !IsCorrectSmsCode && _phone?.Length >= 10;
            }
        }

        public RelayCommand<IView> CloseCommand
        {
            get
            {
                // The view argument is not used; the whole session is closed through the view
                // controller.
                return new RelayCommand<IView>(view =>
                {
                    WindowDIController.GetViewController().CloseSession();
                });
            }
        }

        public RelayCommand<IView> ShowPhoneKeyboardCommand
        {
            get
            {
                // Minimizes the window while the keyboard is shown, passing the phone without '+'.
                // A null result, meaning the keyboard gave nothing back, keeps the old number, but
                // the assignment still runs the Phone setter and resets the code. Any exception
                // clears the phone. The finally block restores the window at once and again 0.1 s
                // later from a separate task.
                return new RelayCommand<IView>(input =>
                {
                    try
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                        Phone = _viewManager.ShowKeyboard("Введите номер телефона", Phone.Replace("+", ""), false, 12, false, false) ?? Phone;
                    }
                    catch (Exception)
                    {
                        Phone = string.Empty;
                    }
                    finally
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        new Task(() =>
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(0.1));
                            input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        }).Start();
                    }
                });
            }
        }

        public RelayCommand<IView> ShowSmsCodeKeyboardCommand
        {
            get
            {
                // Same pattern as the phone keyboard. The result goes through the Code setter,
                // which performs the verification, so even re-entering the current code checks it
                // again.
                return new RelayCommand<IView>(input =>
                {
                    try
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                        Code = _viewManager.ShowKeyboard("Введите код из СМС", Code, false, 4, false, false) ?? Code;
                    }
                    catch (Exception)
                    {
                        Code = string.Empty;
                    }
                    finally
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        new Task(() =>
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(0.1));
                            input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        }).Start();
                    }
                });
            }
        }

        public RelayCommand<IView> ShowCardNumberKeyboardCommand
        {
            get
            {
                // Same pattern. The card number is not validated here; it is only used later by
                // RegButtonCommand, where an empty or whitespace value means "no card".
                return new RelayCommand<IView>(input =>
                {
                    try
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Minimized);
                        CardNumber = _viewManager.ShowKeyboard("Введите номер карты", CardNumber, false, 10, false, false) ?? CardNumber;
                    }
                    catch (Exception)
                    {
                        CardNumber = string.Empty;
                    }
                    finally
                    {
                        input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        new Task(() =>
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(0.1));
                            input.Dispatcher.Invoke(() => input.WindowState = WindowState.Normal);
                        }).Start();
                    }
                });
            }
        }

        public RelayCommand ClearingInputCommand
        {
            get
            {
                // Enabled only while a phone is entered. Clearing goes through the Phone setter,
                // so the code and countdown are reset as well.
                return new RelayCommand(input =>
                    {
                        Phone = string.Empty;
                    }, input =>
                    {
                        return !string.IsNullOrEmpty(Phone);
                    });
            }
        }

        public RelayCommand BackCommand
        {
            get
            {
                // The can-execute check guards the cast, since casting a null Guid? throws
                // InvalidOperationException.
                return new RelayCommand(o =>
                {
                    WindowDIController.ShowActionSelectorView((Guid)OrderId, _viewManager, OperationService);
                }, o =>
                {
                    return OrderId != null;
                });
            }
        }

        public RelayCommand<IView> RegButtonCommand
        {
            get
            {
                // Enabled only after SMS verification. The window is minimized while the work runs
                // and restored on every early return and in the catch block.
                return new RelayCommand<IView>(view =>
                {
                    try
                    {
                        view.WindowState = WindowState.Minimized;

                        // Any exception from the ping or the client calls below goes to the outer
                        // catch rather than to this status check.
                        PingReply pingReply = Ping.Send(PelnoLorConfig.Server);
                        if(pingReply.Status != IPStatus.Success)
                        {
                            this.OperationService.AddErrorMessage("Не удалось подключиться к PelnoLor, возможно отсутствует подключение к сети интренет",
                                "PelnoLorPlugin", TimeSpan.FromSeconds(3));
                            view.WindowState = WindowState.Normal;
                            return;
                        }

                        // An ok status means the phone already has an account; together with
                        // whether a card was entered, this selects one of the four branches below.
                        UserResponce user = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, _phone), 1);
                        bool isHavePhone = user.Status == ResponceStatus.ok;
                        bool isNotHaveCardNumber = string.IsNullOrWhiteSpace(CardNumber);

                        // With no existing account and no card, an account is created with the
                        // phone alone, and its response becomes the user.
                        if (!isHavePhone && isNotHaveCardNumber)
                        {
                            UserResponce addUserResponce = UserClient.AddUser(
                                new Dictionary<UserIdParam, object>() { { UserIdParam.user_phone, _phone } }, null);

                            if (addUserResponce.Status != ResponceStatus.ok)
                            {
                                OperationService.AddErrorMessage("Не удалось создать аккаунт для гостя",
                                    "PelnoLor", TimeSpan.FromSeconds(3));
                                view.WindowState = WindowState.Normal;
                                return;
                            }

                            user = addUserResponce;

                            OperationService.AddNotificationMessage("Гость успешно зарегистрирован",
                                "PelnoLor", TimeSpan.FromSeconds(3));
                        }
                        else if (!isHavePhone && !isNotHaveCardNumber)
                        {
                            // With no existing account but a card entered, the account is created
                            // with both values. Any failure is reported as the card number already
                            // being taken.
                            UserResponce addUserResponce = UserClient.AddUser(
                                new Dictionary<UserIdParam, object>()
                                {
                                    { UserIdParam.user_phone, _phone },
                                    { UserIdParam.discount_card_no, _cardNumber }
                                }, null);


                            if (addUserResponce.Status == ResponceStatus.ok)
                            {
                                OperationService.AddNotificationMessage("Гость успешно зарегистрирован",
                                    "PelnoLor", TimeSpan.FromSeconds(3));
                                user = addUserResponce;
                            }
                            else
                            {
                                OperationService.AddErrorMessage("Аккаунт не был создан, номер карты уже занят.",
                                    "PelnoLor", TimeSpan.FromSeconds(3));
                                view.WindowState = WindowState.Normal;
                                return;
                            }
                        }
                        else if (isHavePhone && !isNotHaveCardNumber)
                        {
                            //попытка создать аккаунт с данным номером карты
                            UserResponce addUserCardResponce = UserClient.AddUser(
                                new Dictionary<UserIdParam, object>() { { UserIdParam.discount_card_no, _cardNumber } }, null);


                            // The card-only account must exist before the merge below can name it
                            // by card number as the source; a failure here stops registration.
                            if (addUserCardResponce.Status != ResponceStatus.ok)
                            {
                                OperationService.AddErrorMessage("Аккаунт не был создан, номер карты уже занят",
                                    "PelnoLor", TimeSpan.FromSeconds(3));
                                view.WindowState = WindowState.Normal;
                                return;
                            }

                            //попытка слияния аккаунтов
                            UserResponce mergeUsersResponce = UserClient.MergeUsers(
                                new KeyValuePair<MergeFromUserParam, object>(MergeFromUserParam.from_discount_card_no, _cardNumber),
                                new KeyValuePair<MergeToUserParam, object>(MergeToUserParam.to_phone, _phone));

                            // The merge moves the card account into the account found by phone,
                            // and the merge response becomes the user.
                            if (mergeUsersResponce.Status != ResponceStatus.ok)
                            {
                                OperationService.AddErrorMessage("Не удалось зарегистрировать новую карту гостя",
                                    "PelnoLor", TimeSpan.FromSeconds(3));
                                view.WindowState = WindowState.Normal;
                                return;
                            }

                            user = mergeUsersResponce;

                            OperationService.AddNotificationMessage("Новая карта зарегистрирована",
                                "PelnoLor", TimeSpan.FromSeconds(3));
                        }
                        else
                        {
                            // The phone already has an account and no card was entered, so nothing
                            // is created; the guest is asked to enter a card number.
                            Logger.Error($"Невозможно создать аккаунт для номера '{_phone}', так как номер уже занят. Введите, пожалуйста, номер карты.");

                            OperationService.AddErrorMessage($"Невозможно создать аккаунт для номера '{_phone}', так как номер уже занят. Введите, пожалуйста, номер карты.",
                                "PelnoLor", TimeSpan.FromSeconds(3));
                            view.WindowState = WindowState.Normal;
                            return;
                        }

                        // The user is read again by phone so the check-in uses the phone account's
                        // current data, whichever branch produced user. Missing points count as 0.
                        // SMS verification is turned off because the code was already matched in
                        // this view.
                        if(OrderId != null)
                        {
                            IOrder order = OperationService.GetOrderById((Guid)OrderId);

                            user = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, _phone), 1);

                            order.CheckIn(new UserCheckinData()
                            {
                                IsNeedSmsVerification = false,
                                UserPhone = _phone,
                                OriginId = user.OriginUserId,
                                TotalPoints = user.Points?.Confirmed ?? 0,
                                FirstName = user.FirstName,
                                MiddleName = user.MiddleName
                            });
                        }


                        // Reached only by the three successful branches; opens the profile for the
                        // phone, passing the order id through.
                        WindowDIController.ShowGuestProfileView(_phone, _viewManager, OperationService, OrderId);
                    }
                    catch (Exception ex)
                    {
                        // The window is restored through its dispatcher, and the exception message
                        // is shown for 10 seconds, longer than the other messages.
                        Logger.Error(ex, ex.Message);

                        view.Dispatcher.Invoke(() =>
                        {
                            view.WindowState = WindowState.Normal;
                        });

                        OperationService.AddErrorMessage("Аккаунт не был создан. " + ex.Message,
                            "PelnoLor", TimeSpan.FromSeconds(10));
                    }
                }, o =>
                {
                    return this.IsCorrectSmsCode;
                });
            }  
        }

        public RelayCommand<System.Windows.Controls.Button> SendCodeButtonCommand
        {
            get
            {
                // The button argument is not used, and there is no can-execute check. Services are
                // resolved from the containers rather than taken from OperationService.
                return new RelayCommand<System.Windows.Controls.Button>(o =>
                {
                    IOperationService operationService = PluginDIController.Kernel.Get<IOperationService>();

                    SmsCodeResponce smsCodeResponce = ClientsDIController.Kernel.Get<ISenderClient>().SendSmsCode(_phone);

                    if(smsCodeResponce.Status == ResponceStatus.ok)
                    {
                        operationService.AddNotificationMessage("Смс код отправлен",
                            "PelnoLor", TimeSpan.FromSeconds(3));

                        // The code is kept only in memory and compared by the Code setter; the
                        // server is not asked again to verify it.
                        _sendedSmsCode = smsCodeResponce.SmsCode;

                        // The previous worker is cancelled before it is replaced. Each worker
                        // checks its own sender's CancellationPending, so an old loop stops at its
                        // next check.
                        _sendCodeBackgroundWorker?.CancelAsync();
                        _sendCodeBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                        _sendCodeBackgroundWorker.DoWork += SendCodeBackgroundWorkerAction;
                        _sendCodeBackgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        operationService.AddErrorMessage("Смс код не был отправлен",
                            "PelnoLor", TimeSpan.FromSeconds(3));
                    }
                });
            }
        }

        /// <summary>
        /// Sets only the display state; OperationService, Logger, OrderId and _viewManager stay at
        /// their default values.
        /// </summary>
        public GuestRegistrationViewModel()
        {
            _numberSecondsBeforeSending = 0;
            _phone = string.Empty;
            _code = string.Empty;
            _cardNumber = string.Empty;
            _resendButtonText = SendSmsButtonDefaultText;
        }

        /// <summary>
        /// OrderId and viewManager are optional; without an order id the view works as a standalone
        /// registration with no check-in or back navigation.
        /// </summary>
        public GuestRegistrationViewModel(IOperationService operationService, Guid? orderId = null, IViewManager viewManager = null)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger("GuestRegistrationViewModel");
            OrderId = orderId;
            _viewManager = viewManager;
            _numberSecondsBeforeSending = 0;
            _phone = string.Empty;
            _code = string.Empty;
            _cardNumber = string.Empty;
            _resendButtonText = SendSmsButtonDefaultText;
        }

        /// <summary>
        /// Counts down from 30 in one-second steps on the worker thread, and the setter raises
        /// property changes from there. For example, after about 30 s the count reaches 0 and
        /// CanSendSms turns true. If a confirmed code sets the count to 0 mid-run, the next
        /// decrement gives -1, which still shows the default text and ends the loop.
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

        public void Dispose()
        {
            // Disposes the current countdown worker and suppresses the finalizer, since the
            // managed cleanup has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Managed objects are touched only on the explicit Dispose path; the finalizer path
            // passes false and does nothing.
            if(disposing)
            {
                _sendCodeBackgroundWorker?.Dispose();
            }
        }

        ~GuestRegistrationViewModel()
        {
            // Runs only if Dispose was never called, and releases nothing because the worker is
            // managed.
            Dispose(false);
        }
    }
}
