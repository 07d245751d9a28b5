/*
 * Picks the status icon file for a FirmStatus value, adding the Images/ folder on Windows and
 * using the bare file name on other platforms.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TimeTracker.Converters
{
    public class FirmStatusOrImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((API.FirmStatus)value)
            {
                case API.FirmStatus.Trial:
                    // Trial firms get the hold icon.
                    return Device.OS != TargetPlatform.Windows ? "ic_status_hold.png" : "Images/ic_status_hold.png";
                case API.FirmStatus.Active:
                    return Device.OS != TargetPlatform.Windows ? "ic_status_active.png" : "Images/ic_status_active.png";
                // Any status other than Active and Trial gets the inactive icon, including values
                // outside the named members.
                default:
                    return Device.OS != TargetPlatform.Windows ? "ic_status_inactive.png" : "Images/ic_status_inactive.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
