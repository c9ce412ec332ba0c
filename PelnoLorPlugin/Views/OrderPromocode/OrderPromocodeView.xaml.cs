/*
 * Hosts the promocode window and lets the view model drive it through IView, whose explicitly
 * implemented members forward to the matching Window members. After loading, the window activates
 * itself. Whenever the promocode box loses focus, a background task waits one second and then
 * gives focus back to that box.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Resto.Front.Api.UI;

namespace PelnoLorPlugin.Views.OrderPromocode
{
    /// <summary>
    /// Логика взаимодействия для OrderPromocodeView.xaml
    /// </summary>
    public partial class OrderPromocodeView : Window, IOrderPromocodeView
    {
        public OrderPromocodeView()
        {
            InitializeComponent();
            // Activation waits for Loaded, when the window is already shown.
            Loaded += Window_Loaded;
        }

        object IView.DataContext
        {
            set { DataContext = value; }
            get { return DataContext; }
        }

        WindowState IView.WindowState
        {
            set { WindowState = value; }
            get { return WindowState; }
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IView.Show()
        {
            Show();
        }

        void IView.Hide()
        {
            Hide();
        }

        Boolean? IView.ShowDialog()
        {
            return ShowDialog();
        }

        void IView.Close()
        {
            Close();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
        }

        private void PromocodeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                // Focus must run on the window's own thread, so the sleeping task queues it
                // through the dispatcher.
                Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    PromocodeTextBox.Focus();
                }));
            });

            task.Start();
        }
    }
}
