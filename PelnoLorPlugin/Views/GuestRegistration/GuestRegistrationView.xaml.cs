/*
 * A WPF window that serves as the guest registration view and satisfies IGuestRegistrationView.
 * Each IView member is implemented explicitly and forwards to the matching Window property or
 * method, so callers working through the interface control this window directly. The window holds
 * no state of its own beyond its XAML content.
 */
using ConfigManager;
using LogManager;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.UI;
using System.Net.NetworkInformation;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Clients.PelnoLorClients.Models;
using PelnoLorPlugin.Views.NewCard;
using Clients.PelnoLorClients.Extensions;
using PelnoLorPlugin.Extensions;
using Clients.PelnoLorClients.Enums;

namespace PelnoLorPlugin.Views.GuestRegistration
{
    /// <summary>
    /// Логика взаимодействия для GuestRegistrationView.xaml
    /// </summary>
    public partial class GuestRegistrationView : Window, IGuestRegistrationView
    {
        public GuestRegistrationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes go straight to the window's own DataContext, so a view model set
        /// through IView is what the XAML binds to.
        /// </summary>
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

        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Show() => Show();

        void IView.Hide() => Hide();

        bool? IView.ShowDialog() => ShowDialog();

        void IView.Close() => Close();
    }
}
