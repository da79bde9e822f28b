/*
 * Maps a bound value to a bool for one-way WPF bindings. It returns true whenever the value is not
 * null, so an empty string or zero still counts as true.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace TALLALIA.Converter
{
    public class NullToFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target type other than bool throws, so the binding must target a bool property.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
} // end namespace
