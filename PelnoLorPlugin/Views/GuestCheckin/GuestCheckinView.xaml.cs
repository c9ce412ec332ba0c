using System.Windows;

namespace PelnoLorPlugin.Views.GuestCheckin
{
    /// <summary>The window's own members implement IView.</summary>
    public partial class GuestCheckinView : Window, IGuestCheckinView
    {
        public GuestCheckinView()
        {
            InitializeComponent();
        }
    }
}
