/*
 * Window behind the action selector. It exposes itself through IView with explicit interface
 * members, and each of those forwards to the Window member of the same name.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace PelnoLorPlugin.Views.ActionSelector
{
    /// <summary>
    /// Логика взаимодействия для ActionSelectorView.xaml
    /// </summary>
    public partial class ActionSelectorView : Window, IActionSelectorView
    {
        public ActionSelectorView()
        {
            InitializeComponent();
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

        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Show()
        {
            Show();
        }

        void IView.Hide()
        {
            Hide();
        }

        /// <summary>
        /// Modal: returns the Window's dialog result only after the window closes.
        /// </summary>
        bool? IView.ShowDialog()
        {
            return ShowDialog();
        }

        void IView.Close()
        {
            Close();
        }
    }
}
