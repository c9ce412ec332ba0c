using System.Windows;

namespace PelnoLorPlugin.Views.SMSKeyboard
{
    /// <summary>The SMS code dialog of SMSKeyboardViewModel.</summary>
    public partial class SMSKeyboardView : Window
    {
        public SMSKeyboardView()
        {
            InitializeComponent();
        }
    }
}
