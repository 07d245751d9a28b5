/*
 * Sends screen views, UX events and exception reports to Google Analytics through a single
 * tracker, which the constructor creates with exception reporting turned on. Each send is wrapped
 * in a catch-all, so an analytics failure never reaches the calling screen.
 */
using System;
using Android.App;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using Android.Runtime;
using TimeTracker.Shared;

namespace TimeTracker.Droid
{
    public class AnalyticsService : IAnalyticsService
    {
        private Tracker tracker;

        public AnalyticsService()
        {
            tracker = GoogleAnalytics.GetInstance(Application.Context).NewTracker("UA-XXXXXXXX-X");
            tracker.EnableExceptionReporting(true);
        }

        public void TrackScreen(string screenName)
        {
            try
            {
                // The screen name is stored on the shared tracker, so it stays attached to the
                // tracker after this screen view is sent.
                tracker.SetScreenName(screenName);
                tracker.Send(new ScreenViewBuilder().Build());
            }
            catch { }
        }

        public void TrackAction(string actionName)
        {
            try
            {
                // Every action is filed under the "UX" category, with the caller's name as the
                // action.
                tracker.Send(new EventBuilder().SetCategory("UX").SetAction(actionName).Build());
            }
            catch { }
        }

        public void TrackException(Exception ex)
        {
            try
            {
                // The full ToString text is sent, so the exception type, message and stack trace
                // all appear in the description.
                tracker.Send(new ExceptionBuilder().SetDescription(ex.ToString()).Build());
            }
            catch { }
        }

        public void TrackException(string message)
        {
            try
            {
                tracker.Send(new ExceptionBuilder().SetDescription(message).Build());
            }
            catch { }
        }
    }
}
