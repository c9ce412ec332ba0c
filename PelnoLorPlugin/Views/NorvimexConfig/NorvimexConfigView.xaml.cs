using System.Windows;

namespace PelnoLorPlugin.Views.NorvimexConfig
{
    /// <summary>The window's own members implement IView.</summary>
    public partial class NorvimexConfigView : Window, INorvimexConfigView
    {
        public NorvimexConfigView()
        {
            InitializeComponent();
        }
    }
}
