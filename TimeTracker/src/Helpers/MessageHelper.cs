/*
 * Shows two kinds of popup: a plain message with one button, and a dialog urging the user to
 * install another app. The dialog's OK button opens that app's store page for the running
 * platform.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TimeTracker.Popups;
using static TimeTracker.Res.Res;

namespace TimeTracker.Helpers
{
    public static class MessageHelper
    {
        public static async Task ShowMessagePopupAsync(string message, string okText = null)
        {
            // A null okText falls back to the shared Common_Ok resource.
            var popup = new MessagePopup(message, okText ?? Common_Ok);

            await PopupNavigation.Instance.PushAsync(popup);
        }

        public static async Task ShowNotConnectedToFirmCentralPopupAsync()
        {
            // Completes only once the dialog disappears, whichever button closed it.
            await PopupHelper.ShowPopupAndWaitWhileClose(new DialogPopup(
                message: "Great news! As you know we have migrated your account to Time Tracker. Please install the Time Tracker by lanriTix mobile app which includes all the new features for your account! Enjoy!",
                okText: "Get",
                cancelText: "Later",
                okAction: async () =>
                {
                    var url = string.Empty;
                    // Platforms other than iOS, Android and UWP leave url empty.
                    switch (Xamarin.Forms.Device.RuntimePlatform)
                    {
                        case Xamarin.Forms.Device.iOS:
                            url = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID"; break;
                        case Xamarin.Forms.Device.Android:
                            url = "market://details?id=YOUR_PACKAGE_NAME"; break;
                        case Xamarin.Forms.Device.UWP:
                            url = "ms-windows-store://pdp/?ProductId=YOUR_PRODUCT_ID"; break;
                    }
                    // TryOpenAsync reports whether the URL could be opened; that result is not
                    // checked.
                    await Xamarin.Essentials.Launcher.TryOpenAsync(url);
                }
                )
            );
        }
    }
}
