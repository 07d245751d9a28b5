/*
 * Maps a bool to 1 or 0 for bindings, with an optional parameter that inverts the mapping.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TimeTracker.Converters
{
    public class BoolToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inverts when the parameter's text parses as true, so true with "True" gives 0;
            // unparsable text or false keeps true as 1.
            if (parameter != null && bool.TryParse(parameter.ToString(), out bool inverse) && inverse)
                return (bool)value ? 0 : 1;
            return (bool)value ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
