/*
 * User control that shows three fixed-size lists: favorite products, recommended products and
 * personal marketing actions. Each list is a dependency property. Its static change callback casts
 * the sender and passes the new collection to a virtual handler, which rebuilds the matching items
 * control's ItemsSource. The handlers pad short collections with placeholder entries and trim long
 * ones, so the controls get exactly six, three and three items. ItemsSource is rebuilt only when
 * the property itself is reassigned.
 */
using PelnoLorPlugin.Views.OrderGuestInfo.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PelnoLorPlugin.Views.OrderGuestInfo.Controls
{
	public partial class GuestInfoControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The change callback in this metadata is what refreshes the items control; without it,
        /// assigning a new collection would leave the displayed list unchanged.
        /// </summary>
        public static readonly DependencyProperty FavoriteProductCollectionProperty = DependencyProperty.Register(
            "FavoriteProductCollection", typeof(ObservableCollection<Product>),
            typeof(GuestInfoControl), new PropertyMetadata(OnFavoriteProductCollectionChangedCallBack));

        public static readonly DependencyProperty RecommendationProductCollectionProperty = DependencyProperty.Register(
            "RecommendationProductCollection", typeof(ObservableCollection<Product>),
            typeof(GuestInfoControl), new PropertyMetadata(OnRecommendationProductCollectionChangedCallBack));

        public static readonly DependencyProperty PersonalActionCollectionProperty = DependencyProperty.Register(
            "PersonalActionCollection", typeof(ObservableCollection<MarketingAction>), typeof(GuestInfoControl),
            new PropertyMetadata(OnPersonalActionCollectionChangedCallBack));

        public ObservableCollection<Product> FavoriteProductCollection
        {
            get => (ObservableCollection<Product>) GetValue(FavoriteProductCollectionProperty);
            set => SetValue(FavoriteProductCollectionProperty, value);
        }

        /// <summary>
        /// Metadata is shared by every instance, so the callback is static, and casting sender
        /// recovers the control whose value changed.
        /// </summary>
        static void OnFavoriteProductCollectionChangedCallBack(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            ((GuestInfoControl) sender).OnFavoriteProductCollectionChanged(
                (ObservableCollection<Product>) e.NewValue);
        }

        /// <summary>
        /// Expects a non-null collection, since Count is read directly. Example: four favorites
        /// give a copy plus 6 - 4 = 2 placeholders with a null Name, six in all. Nine favorites
        /// give the first six through Take.
        /// </summary>
        protected virtual void OnFavoriteProductCollectionChanged(ObservableCollection<Product> collection)
        {
            var numberOfItem = 6;
            if (collection.Count < numberOfItem)
            {
                // Copies into a new collection so that placeholders are never added to the
                // collection the caller bound.
                var productCollectionForCorrectDisplay = new ObservableCollection<Product>(collection);
                for (var i = 0; i < (numberOfItem - collection.Count); i++)
                {
                    productCollectionForCorrectDisplay.Add(new Product {Name = null});
                }

                favoriteProductCollectionItemsControl.ItemsSource = productCollectionForCorrectDisplay;
            }
            else
            {
                // Take yields a plain sequence rather than an observable collection, so items
                // added to the source later are not pushed to the control.
                favoriteProductCollectionItemsControl.ItemsSource = collection.Take(numberOfItem);
            }
        }

        public ObservableCollection<Product> RecommendationProductCollection
        {
            get => (ObservableCollection<Product>) GetValue(RecommendationProductCollectionProperty);
            set => SetValue(RecommendationProductCollectionProperty, value);
        }

        static void OnRecommendationProductCollectionChangedCallBack(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            ((GuestInfoControl) sender).OnRecommendationProductCollectionChanged(
                (ObservableCollection<Product>) e.NewValue);
        }

        protected virtual void OnRecommendationProductCollectionChanged(
            ObservableCollection<Product> collection)
        {
            // Same padding rule as the favorites list, with three slots: an empty collection
            // yields three placeholders, and five products yield the first three.
            var numberOfItem = 3;
            if (collection.Count < numberOfItem)
            {
                var productCollectionForCorrectDisplay = new ObservableCollection<Product>(collection);
                for (var i = 0; i < (numberOfItem - collection.Count); i++)
                {
                    productCollectionForCorrectDisplay.Add(new Product {Name = null});
                }

                recommendationProductCollectionItemsControl.ItemsSource = productCollectionForCorrectDisplay;
            }
            else
            {
                recommendationProductCollectionItemsControl.ItemsSource = collection.Take(numberOfItem);
            }
        }

        public ObservableCollection<MarketingAction> PersonalActionCollection
        {
            get => (ObservableCollection<MarketingAction>) GetValue(PersonalActionCollectionProperty);
            set => SetValue(PersonalActionCollectionProperty, value);
        }

        static void OnPersonalActionCollectionChangedCallBack(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            ((GuestInfoControl) sender).OnPersonalActionCollectionChanged(
                (ObservableCollection<MarketingAction>) e.NewValue);
        }

        protected virtual void OnPersonalActionCollectionChanged(
            ObservableCollection<MarketingAction> collection)
        {
            var numberOfItem = 3;
            if (collection.Count < numberOfItem)
            {
                var actionCollectionForCorrectDisplay = new ObservableCollection<MarketingAction>(collection);
                for (var i = 0; i < (numberOfItem - collection.Count); i++)
                {
                    // Placeholder actions carry a null Description, matching the null-Name product
                    // placeholders, to fill the three slots.
                    actionCollectionForCorrectDisplay.Add(new MarketingAction {Description = null});
                }

                personalActionCollectionItemsControl.ItemsSource = actionCollectionForCorrectDisplay;
            }
            else
            {
                personalActionCollectionItemsControl.ItemsSource = collection.Take(numberOfItem);
            }
        }

        /// <summary>
        /// InitializeComponent must run before any handler fires, because the handlers write to the
        /// named items controls it creates.
        /// </summary>
        public GuestInfoControl()
        {
            InitializeComponent();
        }
    }
}
