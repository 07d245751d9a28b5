/*
 * Loads the team's timers from the API for the tab in CurrentState and the chosen sort, and
 * exposes them as Entries. The constructor wires each tab button to StateCommand with its state
 * key. The CurrentState setter then re-raises the eight button colour properties, so the selected
 * tab is redrawn. LoadDataAsync turns the state into its position in States and sends it with
 * SortBy, SortOrder and _employeeId. The map actions read the loaded Entries, either all rows or
 * the tapped one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeTracker.API;
using TimeTracker.Models;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The timers of the team: one row per timer (or per employee without timers), filtered by the
    /// timer state buttons, sorted as chosen, one employee after a search.
    /// </summary>
    public partial class OnTheClockTimersViewModel : BaseOnTheClockViewModel
    {
        /// <summary>
        /// These keys are both the indexer arguments for the button colours and the members of
        /// States, whose order fixes the number sent to the service.
        /// </summary>
        public const string STATE_ACTIVE = "STATE_ACTIVE";
        public const string STATE_PAUSED = "STATE_PAUSED";
        public const string STATE_STOPPED = "STATE_STOPPED";
        public const string STATE_NO_TIMERS = "STATE_NO_TIMERS";

        /// <summary>The tab the service takes: the index here is the TimerClockType (0 all).</summary>
        private static readonly string[] States = { STATE_ALL, STATE_ACTIVE, STATE_PAUSED, STATE_STOPPED, STATE_NO_TIMERS };

        private List<OnTheClockTimer> _entries = new List<OnTheClockTimer>();

        public List<OnTheClockTimer> Entries
        {
            get => _entries;
            set
            {
                _entries = value;
                OnPropertyChanged(nameof(Entries));
            }
        }

        public ICommand ActiveTimersButtonCommand { get; }
        public ICommand PausedTimersButtonCommand { get; }
        public ICommand StoppedTimersButtonCommand { get; }
        public ICommand NoTimersButtonCommand { get; }

        public Color ActiveTimersButtonBackgroundColor => this[STATE_ACTIVE] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color ActiveTimersButtonTextColor => this[STATE_ACTIVE] ? Color.White : Color.Black;
        public Color PausedTimersButtonBackgroundColor => this[STATE_PAUSED] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color PausedTimersButtonTextColor => this[STATE_PAUSED] ? Color.White : Color.Black;
        public Color StoppedTimersButtonBackgroundColor => this[STATE_STOPPED] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color StoppedTimersButtonTextColor => this[STATE_STOPPED] ? Color.White : Color.Black;
        public Color NoTimersButtonBackgroundColor => this[STATE_NO_TIMERS] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color NoTimersButtonTextColor => this[STATE_NO_TIMERS] ? Color.White : Color.Black;

        public override string CurrentState
        {
            get => base.CurrentState;
            set
            {
                base.CurrentState = value;
                // The property names are built by concatenation, so they must match the colour
                // properties above exactly; a renamed property would stop refreshing and no
                // compile error would show it.
                foreach (var name in new[] { "ActiveTimers", "PausedTimers", "StoppedTimers", "NoTimers" })
                {
                    OnPropertyChanged(name + "ButtonBackgroundColor");
                    OnPropertyChanged(name + "ButtonTextColor");
                }
            }
        }

        public OnTheClockTimersViewModel()
        {
            // Status starts chosen; SortBy takes the first item with IsChoosed, so at least one
            // item must stay chosen or First throws InvalidOperationException.
            SortItems = new List<OnTheClockSortByModel>
            {
                new OnTheClockSortByModel { Name = "Status", Type = OnTheClockSortBy.Status, IsChoosed = true },
                new OnTheClockSortByModel { Name = "Total Time", Type = OnTheClockSortBy.TotalTime },
                new OnTheClockSortByModel { Name = "Last Name", Type = OnTheClockSortBy.LastName },
            };
            SetCurrentSortByLabel();
            AllButtonCommand = StateCommand(STATE_ALL);
            ActiveTimersButtonCommand = StateCommand(STATE_ACTIVE);
            PausedTimersButtonCommand = StateCommand(STATE_PAUSED);
            StoppedTimersButtonCommand = StateCommand(STATE_STOPPED);
            NoTimersButtonCommand = StateCommand(STATE_NO_TIMERS);
        }

        /// <summary>The service's sort: the chosen OnTheClockSortBy and 0 ascending, 1 descending.</summary>
        protected int SortBy => (int)SortItems.First(x => x.IsChoosed).Type;

        protected int SortOrder => IsOrderAscending ? 0 : 1;

        protected override async Task LoadDataAsync()
        {
            ShowBusy();
            // IndexOf gives the tab number: STATE_PAUSED is at position 2, so 2 is sent; a state
            // not in States gives -1, which Max turns into 0, the all-timers tab.
            var result = await _apiClient.GetOnTheClockTimerDataAsync(System.Math.Max(0, System.Array.IndexOf(States, CurrentState)), SortBy, SortOrder, _employeeId);
            HideBusy();
            // A null result and an unsuccessful one both show the error and keep the previous
            // Entries.
            if (result?.Success != true)
            {
                ShowMessagePopupAsync(result?.MessageError);
                return;
            }
            Entries = result.Timers ?? new List<OnTheClockTimer>();
            EmptyMessage = Entries.Any() ? null : "There are no timers.";
            // The all-on-map link text is set only when at least one row has geolocation events,
            // and is null otherwise.
            OpenMapLabel = Entries.Any(e => e.GeoLocationEvents?.Any() == true) ? "View all on the map" : null;
        }

        protected override async void GoToSearch()
        {
            await SearchEmployeeAsync();
        }

        protected override void ShowMapForAllAsync()
        {
            // Rows with no event list are skipped before flattening, so SelectMany never receives
            // null.
            var events = Entries.Where(e => e.GeoLocationEvents != null).SelectMany(e => e.GeoLocationEvents).ToList();
            if (CheckGeolocationsAny(events, true))
                GoToMap(events);
        }

        public void OpenIndividualMapAsync(BindableObject source)
        {
            // Nothing happens unless the tapped view is bound to a timer row; rows for employees
            // without timers have no map.
            if (!(source.BindingContext is OnTheClockTimer entry) || entry.IsNoTimers)
                return;
            // The && stops at the setting check, so the events are only checked when the entry's
            // geolocation setting passes.
            if (CheckGeolocationSetting(entry.GeolocationSetting) && CheckGeolocationsAny(entry.GeoLocationEvents))
                GoToMap(entry.GeoLocationEvents);
        }
    }
}
