/*
 * Confirms a phone number by SMS. Constructing the view model with a phone sends a code at once
 * and keeps the code returned by SenderClient; an entry is checked once it is four characters
 * long. Each change of the result is pushed to OnValueChange, and OK and Cancel pass the final
 * result again before closing the window. After each successful send, a BackgroundWorker counts
 * NumberSecondsBeforeSending down from 30. The countdown relabels the send button and keeps
 * sending disabled while it runs.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Resto.Front.Api.UI;
using Clients.PelnoLorClients;
using LogManager;
using Clients.PelnoLorClients.Enums;
using System.Windows.Controls;

namespace PelnoLorPlugin.Views.SMSKeyboard
{
    internal class SMSKeyboardViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Sets only the initial display state; phone, keyboard access, logger and callback stay
        /// unset.
        /// </summary>
        public SMSKeyboardViewModel()
        {
            _numberSecondsBeforeSending = 0;
            _code = string.Empty;
            _resendButtonText = "Отправить\nСМС код";
        }

        public SMSKeyboardViewModel(string phone, IViewManager viewManager, Action<bool> onValueChange = null)
        {
            Logger = LogDIController.GetLogger(nameof(SMSKeyboardViewModel));

            Phone = phone;
            _viewManager = viewManager;
            OnValueChange = onValueChange;
            _numberSecondsBeforeSending = 0;
            _code = string.Empty;
            _resendButtonText = "Отправить\nСМС код";
            // The first code is sent during construction, so after a successful send the countdown
            // is already running when the window appears.
            SendCodeButtonCommand.Execute(null);
        }

        readonly ILogger Logger;

        private readonly string Phone;
        private readonly IViewManager _viewManager;

        /// <summary>
        /// The worker of the latest send; a new send cancels the previous worker before replacing
        /// it.
        /// </summary>
        private BackgroundWorker _sendCodeBackgroundWorker;
        public readonly Action<bool> OnValueChange;


        #region Properties

        private int _numberSecondsBeforeSending;
        /// <summary>
        /// Written from the worker's thread as it counts down. For example, 30 shows "30 сек." and
        /// 0 restores the send caption. Each write refreshes the send command's enabled state.
        /// </summary>
        public int NumberSecondsBeforeSending
        {
            get { return _numberSecondsBeforeSending; }
            set
            {
                _numberSecondsBeforeSending = value;
                ResendButtonText = _numberSecondsBeforeSending > 0 ? $"{_numberSecondsBeforeSending} сек." : "Отправить\nСМС код";
                OnPropertyChanged(nameof(NumberSecondsBeforeSending));
                SendCodeButtonCommand.RaiseCanExecuteChanged();
            }
        }

        private string _code;
        private bool _isCorrectSmsCode;
        /// <summary>
        /// The callback runs on every write, repeated values included. A wrong four-character code
        /// reports false twice: once from the reset in Code and once from the mismatch.
        /// </summary>
        public bool IsCorrectSmsCode
        {
            get { return _isCorrectSmsCode; }
            set
            {
                _isCorrectSmsCode = value;
                OnValueChange?.Invoke(_isCorrectSmsCode);
                OnPropertyChanged(nameof(IsCorrectSmsCode));
            }
        }

        private string _resendButtonText;
        public string ResendButtonText
        {
            get { return _resendButtonText; }
            set
            {
                _resendButtonText = value;
                OnPropertyChanged(nameof(ResendButtonText));
            }
        }

        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                IsCorrectSmsCode = false;

                // Only exactly four characters are compared. "12" just clears the result, while a
                // matching "1234" confirms it and zeroes the countdown, which also ends the
                // worker's loop.
                if (_code?.Length == 4)
                {
                    if (_code == _sendedSmsCode)
                    {
                        OperationService.AddNotificationMessage("Код подтвержден", "PelnoLor", TimeSpan.FromSeconds(3));
                        IsCorrectSmsCode = true;
                        NumberSecondsBeforeSending = 0;
                    }
                    else
                    {
                        OperationService.AddErrorMessage("Неверный СМС код", "PelnoLor", TimeSpan.FromSeconds(3));
                        IsCorrectSmsCode = false;
                    }
                }

                OnPropertyChanged(nameof(Code));
            }
        }

        private string _sendedSmsCode;

        private WindowState _windowState;
        public WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                _windowState = value;
                OnPropertyChanged(nameof(WindowState));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Enabled only when no countdown runs and the code is not yet confirmed. A failed send
        /// shows an error and starts no countdown, so sending stays available.
        /// </summary>
        public RelayCommand<Button> SendCodeButtonCommand
        {
            get
            {
                return new RelayCommand<Button>
                (
                    o =>
                    {
                        var response = SenderClient.SendSmsCode(Phone);
                        if (response.Status == ResponceStatus.ok)
                        {
                            OperationService.AddNotificationMessage("Смс код отправлен", "PelnoLor", TimeSpan.FromSeconds(10));
                            _sendedSmsCode = response.SmsCode;
                            _sendCodeBackgroundWorker?.CancelAsync();
                            _sendCodeBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                            _sendCodeBackgroundWorker.DoWork += SendCodeBackgroundWorkerAction;
                            _sendCodeBackgroundWorker.RunWorkerAsync();
                        }
                        else
                        {
                            OperationService.AddErrorMessage("Смс код не был отправлен", "PelnoLor", TimeSpan.FromSeconds(3));
                        }
                    },
                    o => _numberSecondsBeforeSending <= 0 && !IsCorrectSmsCode
                );
            }
        }

        /// <summary>
        /// Minimizes the bound window while the keyboard is open. The result, or the current code
        /// when the keyboard returns null, is assigned to Code, so even an unchanged entry is
        /// checked again. A failing keyboard empties the code.
        /// </summary>
        public RelayCommand<TextBox> ShowSmsCodeKeyboardCommand
        {
            get
            {
                return new RelayCommand<TextBox>
                (
                    input =>
                    {
                        WindowState = WindowState.Minimized;
                        try
                        {
                            Code = _viewManager.ShowKeyboard(
                                "Введите код из СМС",
                                Code,
                                false,
                                4,
                                false,
                                false
                            ) ?? Code;
                        }
                        catch (Exception)
                        {
                            Code = string.Empty;
                        }

                        WindowState = WindowState.Normal;
                    }
                );
            }
        }

        /// <summary>
        /// Cancel is offered only before confirmation and OK only after it; both pass the current
        /// result to the callback before closing.
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>
                (
                    window =>
                    {
                        OnValueChange?.Invoke(_isCorrectSmsCode);
                        window.Close();
                    },
                    window => !IsCorrectSmsCode
                );
            }
        }

        public RelayCommand<Window> OkCommand
        {
            get
            {
                return new RelayCommand<Window>
                (
                    window =>
                    {
                        OnValueChange?.Invoke(_isCorrectSmsCode);
                        window.Close();
                    },
                    window => IsCorrectSmsCode
                );
            }
        }

        #endregion

        /// <summary>
        /// Runs on the worker's thread, started by the send command. It sets the countdown to 30
        /// and lowers it by one about every second. The loop ends after about 30 seconds, when a
        /// confirmed code zeroes the countdown, or when a newer send cancels this worker.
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

        #region Member:  IDisposable
        /// <summary>
        /// Disposes only the latest worker; cancelled earlier workers are no longer referenced.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path passes false, so only an explicit Dispose releases the worker.
        /// </summary>
        void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _sendCodeBackgroundWorker?.Dispose();
            }
        }

        ~SMSKeyboardViewModel()
        {
            Dispose(false);
        }
        #endregion
    }
}
