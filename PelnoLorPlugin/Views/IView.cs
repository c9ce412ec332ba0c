/*
 * Window-like abstraction with data context, window state, dispatcher, and show, hide,
 * modal-dialog and close calls.
 */
namespace PelnoLorPlugin.Views
{
    public interface IView
    {
        object DataContext { get; set; }

        System.Windows.WindowState WindowState { get; set; }
        System.Windows.Threading.Dispatcher Dispatcher { get; }

        void Show();
        void Hide();
        bool? ShowDialog();
        void Close();
    }
}
