/*
 * Window for the guest info view. It activates itself once loaded and keeps returning focus to the
 * promo code box: when that box loses focus, a background task waits one second and then posts a
 * Focus call back to the UI thread. Explicit IView members forward to the Window's own members.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PelnoLorPlugin.Views.OrderGuestInfo
{
	public partial class OrderGuestInfoView : Window, IOrderGuestInfoView
    {
        public OrderGuestInfoView()
        {
            InitializeComponent();
            Loaded += Window_Loaded;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
        }

        private void PromocodeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var task = new Task(delegate 
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                // Focus must run on the UI thread, so the call is queued through the dispatcher
                // instead of being made from the pool thread.
                Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    PromocodeTextBox.Focus();
                }));
            });
            task.Start();
        }

        object IView.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }

        WindowState IView.WindowState
        {
            get => WindowState;
            set => WindowState = value;
        }

        System.Windows.Threading.Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Show() => Show();

        void IView.Hide() => Hide();

        bool? IView.ShowDialog() => ShowDialog();

        void IView.Close() => Close();
    }
}
