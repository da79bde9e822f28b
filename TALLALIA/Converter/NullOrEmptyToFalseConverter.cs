/*
 * Turns a bound value into a bool for one-way WPF bindings: true only for a string with at least
 * one non-whitespace character.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace TALLALIA.Converter
{
    public class NullOrEmptyToFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a bool");
            }

            // A non-string value becomes null through the as cast, so it yields false, just as
            // null, "" or "   " do.
            return (!string.IsNullOrEmpty(value as string) && !string.IsNullOrWhiteSpace(value as string));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
} // end namespace
