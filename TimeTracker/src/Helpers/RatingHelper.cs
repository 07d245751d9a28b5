/*
 * Asks the user for an app review at most once per 14 days. On Android, or when IsIos103OrGreater
 * is false, a Yes/No confirm comes first, shown at most three times in total and never after the
 * user has agreed. Otherwise the platform rating is requested without asking. The prompt count,
 * the review flag and the last date persist in Settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Caliburn.Micro;
using TimeTracker.Services;
using Xamarin.Forms;

namespace TimeTracker.Helpers
{
    public static class RatingHelper
    {
        public static async Task ShowRating()
        {
            var lastDateShowRating = Settings.LastDateShowRating;
            var utcNow = DateTime.UtcNow;

            // MinValue means no rating date has been recorded yet.
            if (lastDateShowRating == DateTime.MinValue || (utcNow - lastDateShowRating).TotalDays >= 14)
            {
                var platformService = IoC.Get<IPlatformService>();

                if (Device.RuntimePlatform == Device.Android || !platformService.IsIos103OrGreater())
                {
                    if (Settings.IsUserAlreadyLeaveReview || Settings.ShowRatingPopupCount >= 3)
                    {
                        return;
                    }

                    var yes = await ShowPopupAsync("Do you want to leave a review for the app?");
                    // Counted whether the answer is yes or no.
                    Settings.ShowRatingPopupCount++;

                    if (!yes)
                    {
                        // A No restarts the 14-day wait.
                        Settings.LastDateShowRating = utcNow;
                        return;
                    }
                }

                platformService.Rating();
                // On the path without a confirm this flag is not checked, so the platform rating
                // can be requested again after each interval.
                Settings.IsUserAlreadyLeaveReview = true;
                // Recorded only when the check ran, so calls within the 14 days do not restart the
                // interval.
                Settings.LastDateShowRating = utcNow;
            }
        }

        private static async Task<bool> ShowPopupAsync(string message, string okText = "Yes", string cancelText = "No", string title = "Rating")
        {
            return await UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        /// <summary>
        /// Sends the feedback as plain text to a fixed support address.
        /// </summary>
        private static async Task SendFeedbackByEmail(string feedback)
        {
            await EmailHelper.SendEmail(
                subject: "Mobile app feedback",
                body: feedback,
                html: false,
                to: new List<string> { "support@timetracker.example" }
            );
        }
    }
}
