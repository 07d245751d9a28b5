/*
 * Pushes popups and can return a task that completes when a pushed popup disappears; it also shows
 * simple message popups.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TimeTracker.Popups;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.Helpers
{
    public static class PopupHelper
    {
        public static Task<object> ShowPopupAndWaitWhileClose(PopupPage popup)
        {
            // Any loading overlay is hidden on the main thread before the popup is pushed.
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.HideLoading());

            var tcs = new TaskCompletionSource<object>();
            // The result is always false, so callers learn only that the popup closed.
            popup.Disappearing += (s, e) => tcs.SetResult(false);
            // The push is not awaited, so the returned task tracks the popup closing, not its
            // opening.
            PopupNavigation.Instance.PushAsync(popup);
            return tcs.Task;
        }

        public static async Task ShowMessagePopupAsync(string message, string okText = null)
        {
            var popup = new MessagePopup(message, okText ?? Common_Ok);

            await PopupNavigation.Instance.PushAsync(popup);
        }
    }
}
