/*
 * Guest info screen for an order. The constructor reads the check-in data, promo code and last
 * calculation stored on the order, and asks the loyalty service for the guest's marketing actions.
 * From these it fills read-only fields and three collections. Points and Promocode are edited
 * live, and Promocode is written straight into the order. PayCommand recalculates, then adds
 * reward gifts and the loyalty discount with the chosen points in one edit session. It submits
 * that session and ends the screen session whether or not it succeeded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Clients.PelnoLorClients.Enums;
using Clients.PelnoLorClients.Extensions;
using LogManager;
using PelnoLorPlugin.Views.OrderGuestInfo.Models;
using PluginKernel.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin.Views.OrderGuestInfo
{
    /// <summary>
    /// The checked-in guest of an order: points, the points to write off, the promo code, and the
    /// guest info panel filled from the last calculation and the guest's marketing actions. Pay
    /// recalculates and puts gifts, discount and points into the order.
    /// </summary>
    internal class OrderGuestInfoViewModel : BaseViewModel
    {
        private readonly Guid OrderId;
        private readonly IViewManager _viewManager;
        private readonly ILogger Logger;
        private decimal _points;
        private string _promocode;

        public OrderGuestInfoViewModel(Guid orderId, IViewManager viewManager, IOperationService operationService)
        {
            OperationService = operationService;
            Logger = LogDIController.GetLogger(nameof(OrderGuestInfoViewModel));
            OrderId = orderId;
            _viewManager = viewManager;

            var order = OperationService.GetOrderById(orderId);
            var guest = order.GetCheckInData();
            // Missing parts collapse: a first name of Anna with no middle name gives "Anna", and
            // no check-in data gives an empty string.
            GuestName = $"{guest?.FirstName} {guest?.MiddleName}".Trim();
            Phone = guest?.UserPhone;
            TotalPoints = guest?.TotalPoints ?? 0;
            _promocode = order.GetPromocode();

            var calc = order.GetCalcData();
            // Cart positions of the last calculation become products keyed by SKU with the
            // recalculated price; no calculation or no cart gives an empty list.
            FavoriteProductCollection = new ObservableCollection<Product>((calc?.Cart?.Positions ?? Enumerable.Empty<Clients.PelnoLorClients.Models.PurchaseCartPosition>())
                .Select(position => new Product { Id = position.Product?.Sku, Name = position.Product?.Name, Price = position.NewPrice }));
            // Each recommended SKU gets a display name from the host catalogue, falling back to
            // the SKU itself.
            RecommendationProductCollection = new ObservableCollection<Product>((calc?.Recommendations ?? Enumerable.Empty<string>())
                .Select(sku => new Product { Id = sku, Name = ProductName(sku) }));
            // A blank phone means no service call and an empty action list; a non-ok response also
            // yields an empty list.
            var actions = string.IsNullOrWhiteSpace(Phone) ? null : UserClient.GetMarketingActions(Phone);
            PersonalActionCollection = new ObservableCollection<MarketingAction>((actions?.Status == ResponceStatus.ok ? actions.MarketingActions : null)
                ?.Select(action => new MarketingAction { Description = action.Name }) ?? Enumerable.Empty<MarketingAction>());
        }

        public string GuestName { get; }
        public string Phone { get; }
        public int TotalPoints { get; }
        public bool IsBonusWriteOffEnabled => PelnoLorConfig.EnabledBonusWriteOff;
        public ObservableCollection<Product> FavoriteProductCollection { get; }
        public ObservableCollection<Product> RecommendationProductCollection { get; }
        public ObservableCollection<MarketingAction> PersonalActionCollection { get; }

        /// <summary>Points to write off: only while write-off is on, never more than the guest has.</summary>
        public decimal Points
        {
            get => _points;
            set
            {
                // Clamped to the range 0 to TotalPoints: with 150 points, 200 becomes 150 and -5
                // becomes 0; with write-off off, every value becomes 0.
                _points = IsBonusWriteOffEnabled ? Math.Max(0, Math.Min(value, TotalPoints)) : 0;
                OnPropertyChanged(nameof(Points));
            }
        }

        public string Promocode
        {
            get => _promocode;
            set
            {
                // The value is trimmed and stored on the order at once on every set, before the
                // change notification; a null value stays null.
                _promocode = value?.Trim();
                OperationService.GetOrderById(OrderId).SetPromocode(_promocode);
                OnPropertyChanged(nameof(Promocode));
            }
        }

        public RelayCommand<IView> PayCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                var order = OperationService.GetOrderById(OrderId);
                // Calculates again here; the calculation read in the constructor is not reused.
                var calc = order.DoCalcAndAdd();
                var editSession = OperationService.CreateEditSession();
                // Every SKU of every reward becomes one gift unit at that reward's gift price;
                // actions without rewards are skipped, and no possible actions means no gifts.
                calc.PossibleMarketingActions?
                    .Where(action => action.Rewards != null)
                    .SelectMany(action => action.Rewards)
                    .SelectMany(reward => reward.Skus.Select(sku => new { sku, reward.GiftPrice }))
                    .ToList()
                    .ForEach(gift =>
                    {
                        try
                        {
                            editSession.AddGift(order, OperationService.GetProductById(gift.sku), 1, gift.GiftPrice);
                        }
                        catch (Exception e)
                        {
                            // A SKU the host cannot resolve is logged and skipped, so the other
                            // gifts and the discount still go into the session.
                            Logger.Warning($"When adding a gift item, no product was found with {gift.sku}. Error: {e.Message}");
                        }
                    });
                // The points go in as entered, already capped by the Points setter.
                editSession.CalcAndAddPelnoLorDiscount(order, Logger, calc, Points);
                // Gifts and discount are applied only here; an exception on any earlier line skips
                // this submit.
                OperationService.SubmitChanges(OperationService.GetCredentials(), editSession);
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
                OperationService.AddErrorMessage($"Не удалось применить скидку и подарки PelnoLor. {e.Message}", "PelnoLor", TimeSpan.FromSeconds(10));
            }

            // Reached after success and after a handled failure alike, so Pay always ends the
            // session.
            WindowDIController.GetViewController().CloseSession();
        });

        public RelayCommand BackCommand => new RelayCommand(o => WindowDIController.ShowActionSelectorView(OrderId, _viewManager, OperationService));

        public RelayCommand<IView> CloseCommand => new RelayCommand<IView>(view => WindowDIController.GetViewController().CloseSession());

        private string ProductName(string sku)
        {
            try
            {
                // The SKU is read as a product Guid; text that is not a Guid, or a lookup that
                // throws, returns the SKU unchanged.
                return OperationService.GetProductById(Guid.Parse(sku)).Name;
            }
            catch (Exception)
            {
                return sku;
            }
        }
    }
}
