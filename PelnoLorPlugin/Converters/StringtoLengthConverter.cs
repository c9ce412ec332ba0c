/*
 * Converts a string into the number of its non-whitespace characters, so "a b c" gives 3.
 * ConvertBack always returns an empty string.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace PelnoLorPlugin.Converters
{
    public class StringtoLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If the value is null or not a string, the cast yields null and Count throws
            // ArgumentNullException.
            return (value as string).Count(i => !Char.IsWhiteSpace(i));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
