/*
 * Colors an import name for WPF binding. A null value is black, a name the ScriptManager singleton
 * reports as existing is dark green, and any other name is dark red. Converting back is not
 * supported.
 */
using TALLALIA.Design;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TALLALIA.Converter
{
    public class ImportValidityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The null check runs before the target type check, so a null value returns black even
            // when the target is not a Brush.
            if (value == null)
                return Brushes.Black;

            if (targetType != typeof (Brush))
                throw new InvalidOperationException("The target must be a brush");

            // A value that is not a string reaches Exists as null through the as cast.
            return Singleton<ScriptManager>.Instance.Exists(value as string) ? Brushes.DarkGreen : Brushes.DarkRed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
