/*
 * Shows one item's work time for the current week and lets the user delete it, rename it, or open
 * its session details. OnCreate takes the item position from the "ItemPosition" extra, looks the
 * item up through the shared ItemManager, and closes the screen if no item is found. OnResume
 * fills seven day fields and this week's and last week's totals from StatisticsService.
 * OnOptionsItemSelected routes the menu inflated in OnCreateOptionsMenu: delete after a
 * confirmation, rename through a validating dialog, or open SessionDetailsActivity with the same
 * position.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Java.Lang;
using TimeTracker.Droid.SessionDetails;
using TimeTracker.Shared;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace TimeTracker.Droid
{
    [Activity(Label = "DetailsActivity")]
    public class DetailsActivity : BaseActivity
    {
        /// <summary>
        /// Shared manager from IoCService, used here to find the item, to check whether a name is
        /// taken and to report renames.
        /// </summary>
        private ItemManager itemManager;
        private Item currentItem;
        /// <summary>
        /// Stays at the field default of 0 when there are no extras, but the screen finishes in
        /// that case because no item was loaded.
        /// </summary>
        private int currentItemPosition;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Details);
            // Must be set before the extras are read, since the item lookup below goes through it.
            itemManager = IoCService.ItemManager;

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            if (Intent.Extras != null)
            {
                // The position is kept for passing on to the session details screen.
                currentItemPosition = Intent.Extras.GetInt("ItemPosition", -1);

                if (currentItemPosition != -1)
                {
                    currentItem = itemManager.GetItem(currentItemPosition);
                }
            }
            // Also reached without extras.
            if (currentItem == null)
            {
                analyticsService.TrackException("DetailsActivity.OnCreate: Item is not found.");
                Finish();
                return;
            }

            // A failure to install the toolbar is only reported to analytics and the screen
            // carries on without an action bar.
            try
            {
                SetSupportActionBar(toolbar);
            }
            catch
            {
                analyticsService.TrackException("WTF SAMSUNG!");
            }

            analyticsService.TrackScreen("DetailsScreen");

            // If SetSupportActionBar failed above, SupportActionBar may be null here.
            if (SupportActionBar != null)
            {
                SupportActionBar.Title = currentItem.Name;
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            int id = item.ItemId;
            // Android's home/up button id; up just closes this screen.
            if(id == 16908332) // <- magic number
            {
                Finish();
                return true;
            }
            // The confirmation dialog is cancelable, so tapping outside it or pressing back
            // dismisses it and the item is kept.
            if (id == Resource.Id.action_delete)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);

                alert.SetMessage(Resources.GetString(Resource.String.delete_confirmation));
                alert.SetCancelable(true);
                alert.SetPositiveButton(Resources.GetString(Resource.String.OK), delegate
                {
                    analyticsService.TrackAction("Delete");
                    // The screen closes right after delete since currentItem no longer exists.
                    currentItem.Delete();
                    Finish();
                });
                alert.SetNegativeButton(Resources.GetString(Resource.String.Cancel), delegate
                {
                    // Do Nothing
                });

                alert.Create().Show();
                return true;
            }
            if (id == Resource.Id.action_rename)
            {
                ShowRenameItemDialog();
                return true;
            }
            if (id == Resource.Id.action_details)
            {
                // Passes the same ItemPosition key this screen read, so the details screen
                // resolves the same item through the manager.
                var intent = new Intent(this, typeof(SessionDetailsActivity));
                intent.PutExtra("ItemPosition", currentItemPosition);
                StartActivity(intent);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Supplies the delete, rename and details ids that OnOptionsItemSelected checks for.
            MenuInflater.Inflate(Resource.Menu.details_activity_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }




        /// <summary>
        /// Prompts for a new name, rejecting empty names and names already in use.
        /// </summary>
        private void ShowRenameItemDialog()
        {
            var builder = new AlertDialog.Builder(this);

            // The EditText is wrapped in a FrameLayout so padding can inset it from the dialog
            // edges.
            var layout = new FrameLayout(this);
            // Padding in pixels, not dp, so the margin varies with screen density.
            layout.SetPadding(40, 40, 40, 40);

            var input = new EditText(this);
            input.InputType = Android.Text.InputTypes.TextFlagCapSentences;
            // Prefilled with the current name so the user edits it rather than retyping it.
            input.Text = currentItem.Name;
            layout.AddView(input);

            builder.SetTitle(Resources.GetString(Resource.String.EnterNewNameDialogTitle));
            builder.SetView(layout);
            builder.SetCancelable(true);
            // OK closes the rename dialog before this runs, so after a validation message the user
            // has to open the rename dialog again to retry.
            builder.SetPositiveButton(Resources.GetString(Resource.String.OK), delegate
            {
                // Each validation failure shows its own message and leaves the name unchanged.
                if (input.Text.Length == 0)
                {
                    var validationBuilder = new AlertDialog.Builder(this);
                    validationBuilder.SetMessage(Resources.GetString(Resource.String.item_name_cant_be_empty));
                    validationBuilder.SetPositiveButton(Resources.GetString(Resource.String.OK), delegate { });
                    validationBuilder.Create().Show();
                    return;
                }

                // The current name itself counts as existing, so submitting it unchanged is
                // rejected.
                if (itemManager.ItemExist(input.Text))
                {
                    var validationBuilder = new AlertDialog.Builder(this);
                    validationBuilder.SetMessage(Resources.GetString(Resource.String.item_exist));
                    validationBuilder.SetPositiveButton(Resources.GetString(Resource.String.OK), delegate { });
                    validationBuilder.Create().Show();
                    return;
                }

                analyticsService.TrackAction("RenameItem");
                // The item is changed in place; ItemManager is notified afterwards.
                currentItem.Name = input.Text;
                SupportActionBar.Title = currentItem.Name;
                // Notifies the manager so the rename is persisted and lists refresh.
                itemManager.ItemChanged();
            });
            builder.SetNegativeButton(Resources.GetString(Resource.String.Cancel), delegate
            {
                // Do Nothing
            });

            builder.Create().Show();
        }

        /// <summary>
        /// Refreshed on every resume so totals reflect sessions edited elsewhere.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Each entry is already a display string, so it is assigned to the text views
            // unchanged.
            Collection<string> workTimePerDay = StatisticsService.GetThisWeekWorkTimeByDay(currentItem);

            // Index 0 is Sunday, through 6 for Saturday; the list must hold at least seven
            // entries.
            FindViewById<TextView>(Resource.Id.SundayWorkTime).Text = workTimePerDay[0];
            FindViewById<TextView>(Resource.Id.MondayWorkTime).Text = workTimePerDay[1];
            FindViewById<TextView>(Resource.Id.TuesdayWorkTime).Text = workTimePerDay[2];
            FindViewById<TextView>(Resource.Id.WednesdayWorkTime).Text = workTimePerDay[3];
            FindViewById<TextView>(Resource.Id.ThursdayWorkTime).Text = workTimePerDay[4];
            FindViewById<TextView>(Resource.Id.FridayWorkTime).Text = workTimePerDay[5];
            FindViewById<TextView>(Resource.Id.SaturdayWorkTime).Text = workTimePerDay[6];

            // Both totals are computed for the same item each time the screen resumes, so they
            // match the day values shown above.
            FindViewById<TextView>(Resource.Id.ThisWeeksTotalWorkTime).Text = StatisticsService.GetThisWeekTotalWorkTime(currentItem);
            FindViewById<TextView>(Resource.Id.LastWeeksTotalWorkTime).Text = StatisticsService.GetLastWeekTotalWorkTime(currentItem);
        }

    }
}
