/*
 * Window whose explicit IView members forward data context, window state, dispatcher and show,
 * hide, dialog and close calls to the WPF Window, so callers can drive it through the interface.
 */
using System.Windows;

namespace PelnoLorPlugin.Views.NewCard
{
  public partial class NewCardView : Window, INewCardView
  {
    public NewCardView()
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

    System.Windows.Threading.Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Show() => Show();

    void IView.Hide() => Hide();

    bool? IView.ShowDialog() => ShowDialog();

    void IView.Close() => Close();
  }
}
