/*
 * A WPF window that lets code holding only an IView reference drive it: data context, window
 * state, dispatcher, and show, hide, dialog and close.
 */
using Resto.Front.Api.UI;
using System.Windows;
using System.Windows.Threading;

namespace PelnoLorPlugin.Views.GuestProfile
{
    public partial class GuestProfileView : Window, IGuestProfileView
    {
        public GuestProfileView()
        {
            InitializeComponent();
        }

        #region Implementation

        /// <summary>
        /// Each explicit member forwards to the Window member of the same name. It can be reached
        /// only through an IView reference, including one typed as IGuestProfileView.
        /// </summary>
        object IView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        WindowState IView.WindowState
        {
            get { return WindowState; }
            set { WindowState = value; }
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
        bool? IView.ShowDialog()
        {
            return ShowDialog();
        }

        void IView.Close()
        {
            Close();
        }

        #endregion
    }
}
