/*
 * Gives the decimal separator of the user's current culture, for example ',' under German
 * settings.
 */
using System.Globalization;

namespace TimeTracker.Helpers
{
    public static class ConvertHelper
    {
        public static string GetNumberDecimalSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
    }
}
