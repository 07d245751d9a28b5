/*
 * Checks with the LatestVersion plugin whether the installed app is the store's latest, and
 * navigates to the update screen when it is not. It also opens the store page and formats app and
 * device info strings.
 */
using Caliburn.Micro;
using Plugin.LatestVersion;
using Plugin.LatestVersion.Abstractions;
using TimeTracker.ViewModels.Common;
using Xamarin.Essentials;

namespace TimeTracker.Helpers
{
    public class UpdateAppHelper
    {
        /// <summary>
        /// This is async void, so callers cannot await the check or see its outcome.
        /// </summary>
        public static async void Check()
        {
            // Unsupported platforms skip the check.
            if (!CrossLatestVersion.IsSupported)
            {
                return;
            }

            bool result;
            // Any failure while querying the store ends the check without navigating.
            try
            {
                result = await CrossLatestVersion.Current.IsUsingLatestVersion();
            }
            catch
            {
                return;
            }
            if (!result)
            {
                var navigationService = IoC.Get<Caliburn.Micro.Xamarin.Forms.INavigationService>();
                navigationService.For<UpdateAppViewModel>().Navigate(true);
            }
        }

        public static async void OpenAppInStore()
        {
            await CrossLatestVersion.Current.OpenAppInStore();
        }

        public static string GetAppInfo()
        {
            // Gives the name, the version and the build in parentheses.
            return $"{AppInfo.Name} {AppInfo.VersionString} ({AppInfo.BuildString})";
        }

        public static string GetDeviceInfo()
        {
            return $"{DeviceInfo.Manufacturer} {DeviceInfo.Model} {DeviceInfo.Name} {DeviceInfo.Platform} {DeviceInfo.VersionString}";
        }
    }
}
