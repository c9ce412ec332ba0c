// Stand-in for the unserved Extended.Wpf.Toolkit package: a text box with an input mask property,
// under the toolkit's XAML namespace. The mask is kept but not enforced.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class MaskedTextBox : TextBox
    {
        public string Mask { get; set; }
    }
}
