/*
 * Lets the user record a new time span for an item, or edit one of its existing sessions, by
 * choosing a start and an end date-time. OnCreate looks up the item, and optionally the session,
 * from the positions passed in the intent extras; without an item it reports the problem and
 * closes. Tapping the start or end text opens a date picker, whose callback chains into a time
 * picker; the time callback then refreshes that label and the total. Save either adds a new span
 * to the item or overwrites the session's bounds and saves the item, then closes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using TimeTracker.Shared;

namespace TimeTracker.Droid
{
    [Activity]
    public class AddTimeActivity : BaseActivity
    {
        /// <summary>
        /// Ids passed to ShowDialog and matched in OnCreateDialog; each date id is followed by its
        /// own time id once a date is picked.
        /// </summary>
        private const int DATE_DIALOG_START_ID = 1000;
        private const int TIME_DIALOG_START_ID = 1001;
        private const int DATE_DIALOG_END_ID = 1002;
        private const int TIME_DIALOG_END_ID = 1003;

        private ItemManager itemManager;
        private Item currentItem;
        private Session currentSession;
        private TextView itemNameTextView;
        private TextView startTimeTextView;
        private TextView endTimeTextView;
        private TextView totalTextView;
        /// <summary>
        /// Working copies of the span being edited; they are written back to the item or session
        /// only when Save is tapped.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;
        private Button saveButton;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AddTime);

            itemManager = IoCService.ItemManager;

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            if (Intent.Extras != null)
            {
                // -1 is the default when an extra is absent, and the checks below treat it as "not
                // given".
                var itemPosition = Intent.Extras.GetInt("ItemPosition", -1);
                var sessionPosition = Intent.Extras.GetInt("SessionPosition", -1);

                if (itemPosition != -1)
                {
                    currentItem = itemManager.GetItem(itemPosition);

                    if(sessionPosition != -1)
                    {
                        // The session position indexes the item's Sessions list, so it only has
                        // meaning together with a valid item position.
                        currentSession = currentItem.Sessions[sessionPosition];
                    }

                }
            }
            // Also reached when ItemPosition is -1 or when there are no extras.
            if (currentItem == null)
            {
                analyticsService.TrackException("DetailsActivity.OnCreate: Item is not found.");
                Finish();
                // Returning here stops the rest of setup, which reads currentItem.
                return;
            }

            // A failure here is only reported; SupportActionBar is checked before use below.
            try
            {
                SetSupportActionBar(toolbar);
            }
            catch
            {
                analyticsService.TrackException("WTF SAMSUNG!");
            }

            analyticsService.TrackScreen("AddTime");

            if (SupportActionBar != null)
            {
                SupportActionBar.Title = Resources.GetString(Resource.String.activity_add_time);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }


            itemNameTextView = FindViewById<TextView>(Resource.Id.ItemNameTextView);
            itemNameTextView.Text = currentItem.Name;

            if (currentSession == null)
            {
                // A new entry defaults to the last eight hours; for example, at 17:00 the span is
                // 09:00 to 17:00, so the total shows 8 hours.
                startDate = DateTime.Now.AddHours(-8);
                endDate = DateTime.Now;
            }
            else
            {
                startDate = currentSession.Start;
                // Editing reads End through Value, so the session being edited is expected to have
                // an end time.
                endDate = currentSession.End.Value;
            }

            startTimeTextView = FindViewById<TextView>(Resource.Id.StartDateTextView);
            startTimeTextView.Text = DateTimeUtility.ConvertDateToString(startDate, "g");
            startTimeTextView.Click += (o, s) =>
            {
                ShowDialog(DATE_DIALOG_START_ID);
            };

            endTimeTextView = FindViewById<TextView>(Resource.Id.EndDateTextView);
            endTimeTextView.Text = DateTimeUtility.ConvertDateToString(endDate, "g");
            endTimeTextView.Click += (o, s) =>
            {
                ShowDialog(DATE_DIALOG_END_ID);
            };

            totalTextView = FindViewById<TextView>(Resource.Id.AddTimeAmountTextView);

            saveButton = FindViewById<Button>(Resource.Id.AddTimeSaveButton);
            saveButton.Click += (o, s) =>
            {
                analyticsService.TrackAction("AddTime");

                // The same currentSession check made in OnCreate picks between adding a new span
                // and editing the existing session in place.
                if (currentSession == null)
                {
                    currentItem.AddTime(startDate, endDate);
                }
                else
                {
                    currentSession.Start = startDate;
                    currentSession.End = endDate;

                    // The session was changed in place, so saving the owning item is what persists
                    // the new bounds.
                    currentItem.Save();
                }

                Finish();
            };

            UpdateTotalTextView();

        }

        /// <summary>
        /// No check is made that the end follows the start, so a negative span is passed to the
        /// formatter as it is.
        /// </summary>
        private void UpdateTotalTextView()
        {
            var total = endDate - startDate;
            totalTextView.Text = DateTimeUtility.ConvertTimeSpanToString(total);
        }


        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            int id = item.ItemId;

            // When the selected menu item's id equals this constant, the activity closes and the
            // event is reported as handled.
            if (id == 16908332) // <- magic number
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override Dialog OnCreateDialog(int id)
        {

            if (id == DATE_DIALOG_START_ID)
            {
                // Android's date picker counts months from zero, so March 5 (Month 3) is passed as
                // 2.
                return new DatePickerDialog(this, StartDateCallBack, startDate.Year, startDate.Month - 1, startDate.Day);
            }

            if (id == TIME_DIALOG_START_ID)
            {
                // The final false asks for a 12-hour picker rather than a 24-hour one.
                return new TimePickerDialog(this, StartTimeCallBack, startDate.Hour, startDate.Minute, false);
            }

            if (id == DATE_DIALOG_END_ID)
            {
                return new DatePickerDialog(this, EndDateCallBack, endDate.Year, endDate.Month - 1, endDate.Day);
            }

            if (id == TIME_DIALOG_END_ID)
            {
                return new TimePickerDialog(this, EndTimeCallBack, endDate.Hour, endDate.Minute, false);
            }

            // Any other id gets no dialog.
            return null;
        }

        private void StartTimeCallBack(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            // Keeps the date already chosen and sets the seconds to zero, so the stored span has
            // minute precision.
            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, e.HourOfDay, e.Minute, 0);
            startTimeTextView.Text = DateTimeUtility.ConvertDateToString(startDate, "g");
            UpdateTotalTextView();
        }

        private void EndTimeCallBack(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, e.HourOfDay, e.Minute, 0);
            endTimeTextView.Text = DateTimeUtility.ConvertDateToString(endDate, "g");
            UpdateTotalTextView();
        }


        /// <summary>
        /// Keeps the current hour and minute and then opens the time picker; the label and total
        /// are refreshed only in the time callback.
        /// </summary>
        private void StartDateCallBack(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            startDate = new DateTime(e.Date.Year, e.Date.Month, e.Date.Day, startDate.Hour, startDate.Minute, 0);
            ShowDialog(TIME_DIALOG_START_ID);
        }

        private void EndDateCallBack(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            endDate = new DateTime(e.Date.Year, e.Date.Month, e.Date.Day, endDate.Hour, endDate.Minute, 0);
            ShowDialog(TIME_DIALOG_END_ID);
        }


    }
}
