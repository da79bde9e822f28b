/*
 * Reads and writes entries of the application's Settings.Default store by property name;
 * ReverseBool reads a bool and writes back its negation.
 */
using TALLALIA.Properties;

namespace TALLALIA.Helpers
{
    internal class SettingsHelper
    {
        internal static T Read<T>(string propertyName)
        {
            // For value types this cast is an unboxing, so T must match the stored type exactly,
            // and a mismatch such as a stored float read as double throws InvalidCastException.
            return (T)Settings.Default[propertyName];
        }

        internal static bool ReadBool(string propertyName)
        {
            return Read<bool>(propertyName);
        }

        internal static void ReverseBool(string propertyName)
        {
            SetProperty(propertyName, !ReadBool(propertyName));
        }

        internal static double ReadDouble(string propertyName)
        {
            return Read<double>(propertyName);
        }

        internal static void SetProperty(string propertyName, object value)
        {
            Settings.Default[propertyName] = value;
        }
    }
}
