using System;
using System.Globalization;
using Xamarin.Forms;

namespace TimeTracker.Converters
{
    /// <summary>true to false and back.</summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>True for a text that is not empty (shows a message label only while it has a message).</summary>
    public class StringNullOrEmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    /// <summary>An amount with the signed-in firm's currency symbol, two decimals.</summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var symbol = Settings.FirmModel?.FirmResponse?.CurrencySymbol ?? "";
            return value == null ? "" : symbol + System.Convert.ToDecimal(value).ToString("N2", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
