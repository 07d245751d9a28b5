/*
 * Shows a "What's New" dialog once after the app's version code goes up. It stores the current
 * version code in shared preferences on every call and compares it with the value stored before.
 */
using System;
using Android.Content;
using Android.Support.V7.App;
using TimeTracker.Droid;
using TimeTracker.Shared;

namespace Droid.TimeTracker
{
    public static class UpgradeService
    {
        public static void Upgrade(Android.Content.Context context)
        {
            try
            {
                var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
                var currentVersion = packageInfo.VersionCode;
                var previousVersion = SharedPreferencesService.LoadPreference(context, "CurrentApplicationVersion", null);

                // Saving before the comparison means the dialog appears only once per upgrade, and
                // a stored value that cannot be parsed is replaced, so that error is raised only
                // once.
                SharedPreferencesService.SavePreference(context, "CurrentApplicationVersion", currentVersion.ToString());

                // A missing value means nothing was stored before, so a first install shows no
                // dialog.
                if (previousVersion == null)
                {
                    // Application is being installed
                    return;
                }

                // For example, a stored "41" with current code 42 shows the dialog, while an equal
                // or higher stored value shows nothing.
                if(Int32.Parse(previousVersion) < currentVersion)
                {
                    // The dialog is built on the passed context, so the caller must pass one that
                    // can show a dialog.
                    var builder = new AlertDialog.Builder(context);

                    var text = "Improvements to the item list. Now showing how long you worked on an item during the current day.";
                    text += System.Environment.NewLine;
                    text += System.Environment.NewLine;
                    text += "To help translate go in the menu and select Help Translate.";

                    builder.SetTitle("What's New!");
                    builder.SetIcon(Resource.Drawable.icon);
                    builder.SetMessage(text);
                    builder.SetCancelable(true);
                    builder.SetPositiveButton("OK", delegate { });
                    builder.Create().Show();
                }
            }catch(Exception ex)
            {
                // Every failure, including a parse error, is only reported and never reaches the
                // caller.
                IoCService.AnalyticsService.TrackException("UpgradeService.Upgrade:" + ex.ToString());
            }
        }
    }
}
