/*
 * Check-in screen. The guest's phone is typed on the host keyboard, and CheckinCommand looks the
 * guest up in the loyalty service. When configured, it then verifies the guest with an SMS code in
 * a modal dialog. Finally it writes the guest's data into the order and switches to the order
 * guest info screen. Errors go to the host's error message and to the log, and navigation goes
 * through WindowDIController, which replaces this view in the running session.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using LogManager;
using PelnoLorPlugin.Views.SMSKeyboard;
using Resto.Front.Api;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin.Views.GuestCheckin
{
    /// <summary>
    /// Checks a registered guest in to the order by phone, with an SMS code when the config asks
    /// for one, then shows the order's guest info.
    /// </summary>
    internal class GuestCheckinViewModel : BaseViewModel
    {
        private readonly Guid OrderId;
        private readonly IViewManager _viewManager;
        private readonly ILogger Logger;
        private string _phone = string.Empty;

        public GuestCheckinViewModel(Guid orderId, IViewManager viewManager, IOperationService operationService)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger(nameof(GuestCheckinViewModel));
            OrderId = orderId;
            _viewManager = viewManager;
        }

        public string Phone
        {
            get => _phone;
            set
            {
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        /// <summary>
        /// A new command object is built on every property read; the view is minimized while the
        /// host keyboard is up and restored afterwards in every case.
        /// </summary>
        public RelayCommand<IView> ShowPhoneKeyboardCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                view.WindowState = WindowState.Minimized;
                // The plus sign is stripped from the starting text; a null result keeps the
                // current phone.
                Phone = _viewManager.ShowKeyboard("Введите номер телефона", Phone.Replace("+", ""), false, 12, false, false) ?? Phone;
            }
            catch (Exception)
            {
                // A keyboard failure clears the phone, which also disables CheckinCommand until a
                // new number is entered.
                Phone = string.Empty;
            }
            finally
            {
                view.WindowState = WindowState.Normal;
            }
        });

        /// <summary>
        /// Enabled only when Phone has at least 10 characters; a null phone compares as false and
        /// keeps the button off.
        /// </summary>
        public RelayCommand<IView> CheckinCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                var user = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, Phone));
                // An unknown phone, or any non-ok status, stops here with a three-second message
                // and no change to the order.
                if (user.Status != ResponceStatus.ok)
                {
                    OperationService.AddErrorMessage($"Гость с номером {Phone} не найден. Сначала зарегистрируйте гостя.",
                        "PelnoLor", TimeSpan.FromSeconds(3));
                    return;
                }

                var isNeedSmsVerification = PelnoLorConfig.IsEnabledPhoneCheckinSmsVerefication;
                // With verification on, a failed or unconfirmed code ends the command without
                // checking in.
                if (isNeedSmsVerification && !ConfirmSmsCode())
                {
                    return;
                }

                // TotalPoints falls back to 0 when the user record has no points block.
                OperationService.GetOrderById(OrderId).CheckIn(new UserCheckinData
                {
                    IsNeedSmsVerification = isNeedSmsVerification,
                    UserPhone = Phone,
                    OriginId = user.OriginUserId,
                    TotalPoints = user.Points?.Confirmed ?? 0,
                    FirstName = user.FirstName,
                    MiddleName = user.MiddleName
                });
                // Replaces this view with the guest info screen inside the same session.
                WindowDIController.ShowOrderGuestInfoView(OrderId, _viewManager, OperationService);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
                OperationService.AddErrorMessage("Не удалось выполнить чек-ин гостя. " + e.Message, "PelnoLor", TimeSpan.FromSeconds(10));
            }
        }, view => Phone?.Length >= 10);

        public RelayCommand BackCommand => new RelayCommand(o => WindowDIController.ShowActionSelectorView(OrderId, _viewManager, OperationService));

        public RelayCommand<IView> CloseCommand => new RelayCommand<IView>(view => WindowDIController.GetViewController().CloseSession());

        /// <summary>Sends the code and waits for the guest to confirm it in the SMS keyboard.</summary>
        private bool ConfirmSmsCode()
        {
            var isConfirmed = false;
            // The callback stores each SMS result reported by the dialog, which also shares this
            // screen's operation service.
            var smsKeyboard = new SMSKeyboardViewModel(Phone, _viewManager, isCorrect => isConfirmed = isCorrect)
            {
                OperationService = OperationService
            };
            // ShowDialog blocks until the SMS window closes, so isConfirmed holds the last
            // reported result when it is read.
            new SMSKeyboardView { DataContext = smsKeyboard }.ShowDialog();
            smsKeyboard.Dispose();
            return isConfirmed;
        }
    }
}
