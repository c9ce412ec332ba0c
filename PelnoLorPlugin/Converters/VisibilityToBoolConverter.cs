/*
 * Converts between WPF Visibility and bool for data bindings. Inverted swaps which direction
 * Convert and ConvertBack perform, and Not flips the boolean sense in both directions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace PelnoLorPlugin.Converters
{
    public class VisibilityToBoolConverter : IValueConverter
    {
        public bool Inverted { get; set; }
        public bool Not { get; set; }

        private object VisibilityToBool( object value ) {
            if ( value is Visibility visibility ) {
                // With Not set, Visible yields false and Hidden or Collapsed yields true.
                return ( visibility == Visibility.Visible ) != Not;
            }
            // Input of the wrong type returns UnsetValue, so the binding uses its fallback value
            // instead.
            return DependencyProperty.UnsetValue;
        }

        private object BoolToVisibility( object value ) {
            if ( value is bool data ) {
                // A false result always maps to Collapsed, never Hidden.
                return data != Not ? Visibility.Visible : Visibility.Collapsed;
            }
            return DependencyProperty.UnsetValue;
        }

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture ) {
            return !Inverted ? VisibilityToBool( value ) : BoolToVisibility( value );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture ) {
            return !Inverted ? BoolToVisibility( value ) : VisibilityToBool( value );
        }
    }
}
