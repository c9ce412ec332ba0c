/*
 * Converts an integer into a light grey brush when it is even and a near-white brush when it is
 * odd. ConvertBack always returns null.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace PelnoLorPlugin.Converters
{
    public class EvenNumbersToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int or the cast throws. A negative odd value such as -3
            // gives -1 here, which is not 0, so it gets the odd brush.
            bool isEvenRow = (int)value % 2 == 0;
            SolidColorBrush evenRowBrush = new SolidColorBrush(Color.FromRgb(237,237,237));
            SolidColorBrush oddRowBrush = new SolidColorBrush(Color.FromRgb(254, 254, 254));
            return isEvenRow ? evenRowBrush : oddRowBrush;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
