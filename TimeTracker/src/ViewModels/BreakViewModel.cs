/*
 * Times a break from the first activation of the screen. A one-second device timer refreshes the
 * bound values, and each of them is computed on every read from the time elapsed and the chosen
 * break rule. Ending the break turns the elapsed time into a break time entry and saves it through
 * the data service. It then publishes a sync message, lets the timer stop, and navigates back past
 * the list of breaks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using Caliburn.Micro;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// A break under way (BreakView): the time spent against the break's length, ticking every second.
    /// Back to Work ends it and saves it as a break entry of the time spent (whole minutes, at least
    /// one), then returns to the screen the break was taken from.
    /// </summary>
    public class BreakViewModel : BaseViewModel
    {
        /// <summary>
        /// Guards against a second timer and also keeps the running one alive. Setting it to false
        /// stops the timer at its next tick.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// Set by the navigation parameter from the list of breaks. The Back to Work handler reads
        /// it without a null check.
        /// </summary>
        public BreakRuleSettings ChoosedBreack { get; set; }
        public DateTime StartedAt { get; private set; }

        public TimeSpan Spent => DateTime.Now - StartedAt;
        /// <summary>
        /// With no rule the length counts as 0, so the break shows as over at once.
        /// </summary>
        private bool IsOver => Spent.TotalMinutes >= (ChoosedBreack?.BreakMinutes ?? 0);

        public string BreakMessage => IsOver ? "Your break is over" : "You are on break";
        public Color BreakMessageColor => IsOver ? Theme.COLOR_BUTTON_RED : Theme.COLOR_TEXT_BLACK;
        /// <summary>
        /// Hours come from TotalHours, so they can exceed 23. For example, 1 h 5 min 7 s shows
        /// "01:05" here and "07" in TotalTimeTimerSS.
        /// </summary>
        public string TotalTimeTimerHHMM => ((int)Spent.TotalHours).ToString("00") + ":" + Spent.Minutes.ToString("00");
        public string TotalTimeTimerSS => Spent.Seconds.ToString("00");
        public Color TimerColor => IsOver ? Theme.COLOR_BUTTON_RED : Theme.COLOR_TEXT_BLACK;
        public string Details => ChoosedBreack?.Details;
        public Color DetailsColor => Theme.COLOR_TEXT_GRAY_DARK;
        /// <summary>
        /// Fraction of the break used, capped at 1. For example, 6 minutes into a 15-minute break
        /// gives 0.4. With no rule or a non-positive length the bar shows full.
        /// </summary>
        public double SpendedProgress => ChoosedBreack == null || ChoosedBreack.BreakMinutes <= 0 ? 1 : Math.Min(1, Spent.TotalMinutes / ChoosedBreack.BreakMinutes);
        public Color ProgressColor => IsOver ? Theme.COLOR_BUTTON_RED : Theme.COLOR_BUTTON_GREEN;

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // Activating the screen again, for example after a popup, keeps the original start
            // time and the single timer.
            if (_isRunning)
                return;
            _isRunning = true;
            StartedAt = DateTime.Now;
            // Refresh raises a change for every property, so all the computed values above are
            // re-read each second. Returning false from the callback ends the timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                Refresh();
                return _isRunning;
            });
        }

        public async Task OnBackToWorkButtonClickAsync()
        {
            // Partial minutes round up and the entry lasts at least one minute. For example, 1 min
            // 10 s becomes 2, and 0 s becomes 1. Then 125 minutes is saved as 2 h 5 min.
            var minutes = Math.Max(1, (int)Math.Ceiling(Spent.TotalMinutes));
            var entry = new TimeEntry
            {
                EmployeeId = Settings.UserId,
                IsBreakEntry = true,
                ClientName = ChoosedBreack.BreakRuleName,
                ActivityName = ChoosedBreack.Details,
                TimeEntryDate = StartedAt.Date.DateTimeToUnixTimestamp(),
                TotalHour = minutes / 60,
                TotalMinute = minutes % 60,
            };
            ShowBusy(Res.Res.Common_Saving);
            var error = await _dataService.SendTimeEntryAsync(entry);
            HideBusy();
            // On a failed save the screen stays and the timer keeps running, so the user can try
            // again.
            if (error != null)
            {
                ShowMessagePopupAsync(error);
                return;
            }
            await _eventAggregator.PublishOnUIThreadAsync(new Messages.DataSyncedMessage());
            // The timer stops only once the entry is saved.
            _isRunning = false;
            // The break screen and the list of breaks close together.
            if (_navigationService is TimeTrackerNavigationPageAdapter adapter)
                adapter.RemovePrevPage();
            await _navigationService.GoBackAsync(true);
        }
    }
}
