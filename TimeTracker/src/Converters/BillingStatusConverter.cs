/*
 * Turns a BillingStatus value into its localized display text from the app's resource strings, for
 * Xamarin.Forms bindings; converting back is not supported.
 */
using System;
using System.Globalization;
using TimeTracker.API;
using Xamarin.Forms;

namespace TimeTracker.Converters
{
    public class BillingStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed BillingStatus; a null value fails when it is unboxed here.
            switch ((BillingStatus)value)
            {
                case BillingStatus.Billed:
                    return Res.Res.BillingStatusConverter_Billed;
                case BillingStatus.PreBill:
                    return Res.Res.BillingStatusConverter_PreBill;
                case BillingStatus.UnBilled:
                    return Res.Res.BillingStatusConverter_UnBilled;
                default:
                    return !(bool)value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throwing here keeps bindings that use this converter one-way.
            throw new NotImplementedException();
        }
    }
}
