/*
 * Profile screen. The constructor loads the guest by phone and fills the editable fields.
 * SaveCommand sends those fields back in an update request keyed by the same phone. On success it
 * refreshes the order's check-in data and moves to the guest info screen, or, when there is no
 * order, ends the session. Without an order the Back command stays disabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using LogManager;
using Resto.Front.Api;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin.Views.GuestProfile
{
    /// <summary>
    /// Edits the guest's first name, last name and birth date and saves them to the loyalty
    /// service; then shows the order's guest info, or closes when there is no order.
    /// </summary>
    internal class GuestProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Used both to display and to parse the birth date; for example, 5 March 1990 shows as
        /// "05.03.1990".
        /// </summary>
        private const string BirthDateFormat = "dd.MM.yyyy";

        private readonly string Phone;
        private readonly Guid? OrderId;
        private readonly IViewManager _viewManager;
        private readonly ILogger Logger;

        public GuestProfileViewModel(string phone, IViewManager viewManager, IOperationService operationService, Guid? orderId)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger(nameof(GuestProfileViewModel));
            Phone = phone;
            OrderId = orderId;
            _viewManager = viewManager;

            // A service call runs while the view is being created; on a non-ok status the three
            // fields stay null.
            var user = UserClient.GetUserInfo(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, phone));
            if (user.Status == ResponceStatus.ok)
            {
                FirstName = user.FirstName;
                LastName = user.LastName;
                BirthDate = user.BirthDate?.ToString(BirthDateFormat);
            }
        }

        /// <summary>
        /// These are plain properties without change notification: the view writes them, and
        /// nothing here pushes updates back to it.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BirthDate { get; set; }

        public RelayCommand<IView> SaveCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                var requestParams = new Dictionary<UpdateUserParam, object>
                {
                    { UpdateUserParam.first_name, FirstName },
                    { UpdateUserParam.last_name, LastName }
                };
                // Only text matching dd.MM.yyyy adds birth_date; "1990-03-05" or an empty field
                // leaves it out of the request, so the stored date is not sent.
                if (DateTime.TryParseExact(BirthDate, BirthDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthDate))
                {
                    requestParams.Add(UpdateUserParam.birth_date, birthDate);
                }

                var response = UserClient.UpdateUser(new KeyValuePair<UserIdParam, object>(UserIdParam.user_phone, Phone), requestParams);
                if (response.Status != ResponceStatus.ok)
                {
                    OperationService.AddErrorMessage("Не удалось сохранить данные гостя. " + response.Message, "PelnoLor", TimeSpan.FromSeconds(3));
                    return;
                }

                OperationService.AddNotificationMessage("Данные гостя сохранены", "PelnoLor", TimeSpan.FromSeconds(3));
                if (OrderId.HasValue)
                {
                    // The guest info screen takes the guest's name from the order's check-in data.
                    var order = OperationService.GetOrderById(OrderId.Value);
                    // Only FirstName is copied into the stored check-in data; the last name and
                    // birth date are not kept there.
                    var checkInData = order.GetCheckInData();
                    checkInData.FirstName = FirstName;
                    order.CheckIn(checkInData);
                    WindowDIController.ShowOrderGuestInfoView(OrderId.Value, _viewManager, OperationService);
                }
                else
                {
                    // With no order there is no guest screen to go to, so the session ends.
                    WindowDIController.GetViewController().CloseSession();
                }
            }
            catch (Exception e)
            {
                // Failures here are only logged; the screen stays open and no host message is
                // shown.
                Logger.Error(e, e.Message);
            }
        });

        /// <summary>
        /// CanExecute turns the button off without an order, so the WPF button reads OrderId.Value
        /// only when an order exists.
        /// </summary>
        public RelayCommand BackCommand => new RelayCommand(o => WindowDIController.ShowActionSelectorView(OrderId.Value, _viewManager, OperationService), o => OrderId.HasValue);

        public RelayCommand<IView> CloseCommand => new RelayCommand<IView>(view => WindowDIController.GetViewController().CloseSession());
    }
}
