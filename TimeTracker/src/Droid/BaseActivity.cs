/*
 * Base for the app's activities that takes the analytics service from IoCService during OnCreate,
 * so subclasses can report screens and errors.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using TimeTracker.Shared;
using Android.Content;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using Android.Support.V7.App;

namespace TimeTracker.Droid
{
    public class BaseActivity : AppCompatActivity
    {
        protected const int NumberOfTimerSessionBeforeShowingAds = 40;
        /// <summary>
        /// This field is null until base.OnCreate has run, so a subclass must call base.OnCreate
        /// before tracking anything, as AddTimeActivity does first.
        /// </summary>
        protected IAnalyticsService analyticsService;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            analyticsService = IoCService.AnalyticsService;
        }

    }
}
