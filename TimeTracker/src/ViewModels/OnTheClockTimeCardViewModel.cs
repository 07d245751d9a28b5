/*
 * Loads the team's on-the-clock data from the service for the chosen state tab and sort order,
 * wraps each employee in an OnTheClockGroup and opens map screens for one or all employees'
 * location events. The state filter, sort items, search and map helpers come from
 * BaseOnTheClockViewModel. This class supplies the state names, turns the current state into the
 * service's tab index, and raises the three state buttons' colors whenever CurrentState changes.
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
    /// Who of the team is on the clock: each employee's time card of today (a group of its segments),
    /// filtered by clocked in, on a break or clocked out, sorted as chosen; their clock-in positions on the map.
    /// </summary>
    public class OnTheClockTimeCardViewModel : BaseOnTheClockViewModel
    {
        /// <summary>
        /// These strings are the CurrentState values and the keys of the state indexer.
        /// </summary>
        public const string STATE_CLOCKED_IN = "STATE_CLOCKED_IN";
        public const string STATE_ON_A_BREAK = "STATE_ON_A_BREAK";
        public const string STATE_CLOCKED_OUT = "STATE_CLOCKED_OUT";

        /// <summary>The tab the service takes: 0 all, 1 clocked in, 2 on a break, 3 clocked out.</summary>
        private static readonly string[] States = { STATE_ALL, STATE_CLOCKED_IN, STATE_ON_A_BREAK, STATE_CLOCKED_OUT };

        /// <summary>
        /// Starts empty so the list binds to no rows before the first load.
        /// </summary>
        private List<OnTheClockGroup> _expandedGroups = new List<OnTheClockGroup>();

        public List<OnTheClockGroup> ExpandedGroups
        {
            get => _expandedGroups;
            set
            {
                _expandedGroups = value;
                OnPropertyChanged(nameof(ExpandedGroups));
            }
        }

        public ICommand ClockedInButtonCommand { get; }
        public ICommand OnABreakCommand { get; }
        public ICommand ClockedOutCommand { get; }

        /// <summary>The view's sort rows call the sort choice by this name.</summary>
        public ICommand ItemTappedCommand => ChooseSortByItemCommand;

        /// <summary>
        /// A fixed label; no state is read for it.
        /// </summary>
        public string ClockButtonSegmentText => "Clock Out";

        /// <summary>
        /// The indexer is true for the current state. The selected button gets the selected
        /// background and white text; the others get the deselected background and black text.
        /// </summary>
        public Color ClockedInButtonBackgroundColor => this[STATE_CLOCKED_IN] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color ClockedInButtonTextColor => this[STATE_CLOCKED_IN] ? Color.White : Color.Black;
        public Color OnABreakButtonBackgroundColor => this[STATE_ON_A_BREAK] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color OnABreakButtonTextColor => this[STATE_ON_A_BREAK] ? Color.White : Color.Black;
        public Color ClockedOutButtonBackgroundColor => this[STATE_CLOCKED_OUT] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;
        public Color ClockedOutButtonTextColor => this[STATE_CLOCKED_OUT] ? Color.White : Color.Black;

        public override string CurrentState
        {
            get => base.CurrentState;
            set
            {
                base.CurrentState = value;
                // The names are built from the property names above, for example "ClockedIn" +
                // "ButtonBackgroundColor", so renaming those properties means changing these
                // strings too.
                foreach (var name in new[] { "ClockedIn", "OnABreak", "ClockedOut" })
                {
                    OnPropertyChanged(name + "ButtonBackgroundColor");
                    OnPropertyChanged(name + "ButtonTextColor");
                }
            }
        }

        public OnTheClockTimeCardViewModel()
        {
            // Status is chosen first, so the first load sorts by status.
            SortItems = new List<OnTheClockSortByModel>
            {
                new OnTheClockSortByModel { Name = "Status", Type = OnTheClockSortBy.Status, IsChoosed = true },
                new OnTheClockSortByModel { Name = "Total Time", Type = OnTheClockSortBy.TotalTime },
                new OnTheClockSortByModel { Name = "Last Name", Type = OnTheClockSortBy.LastName },
                new OnTheClockSortByModel { Name = "Clock In Time", Type = OnTheClockSortBy.ClockInTime },
            };
            // Makes the sort label match the item chosen above.
            SetCurrentSortByLabel();
            // Each command switches to its state.
            AllButtonCommand = StateCommand(STATE_ALL);
            ClockedInButtonCommand = StateCommand(STATE_CLOCKED_IN);
            OnABreakCommand = StateCommand(STATE_ON_A_BREAK);
            ClockedOutCommand = StateCommand(STATE_CLOCKED_OUT);
        }

        protected override async Task LoadDataAsync()
        {
            ShowBusy();
            // IndexOf returns -1 for a state missing from States, and Max turns that into 0, the
            // all tab; for example, STATE_ON_A_BREAK gives 2. The sort goes as the chosen item's
            // enum value, the direction as 0 for ascending or 1 for descending, and _employeeId
            // narrows the result to one employee.
            var result = await _apiClient.GetOnTheClockDataAsync(System.Math.Max(0, System.Array.IndexOf(States, CurrentState)),
                (int)SortItems.First(x => x.IsChoosed).Type, IsOrderAscending ? 0 : 1, _employeeId);
            HideBusy();
            // On a null or failed result, the popup shows the message and the groups already shown
            // are kept.
            if (result?.Success != true)
            {
                ShowMessagePopupAsync(result?.MessageError);
                return;
            }
            // A missing employee list is treated as empty.
            ExpandedGroups = (result.Employees ?? new List<OnTheClockEmployee>()).Select(e => new OnTheClockGroup(e)).ToList();
            EmptyMessage = ExpandedGroups.Any() ? null : "No one is on the clock.";
            // The link to the all-employees map is offered only when some employee has location
            // events.
            OpenMapLabel = ExpandedGroups.Any(g => g.Employee.GeoLocationEvents?.Any() == true) ? "View all on the map" : null;
        }

        /// <summary>
        /// The base method returns void, so this override is async void and awaits the search.
        /// </summary>
        protected override async void GoToSearch()
        {
            await SearchEmployeeAsync();
        }

        protected override void ShowMapForAllAsync()
        {
            // Employees without location events are skipped.
            var events = ExpandedGroups.Where(g => g.Employee.GeoLocationEvents != null).SelectMany(g => g.Employee.GeoLocationEvents).ToList();
            if (CheckGeolocationsAny(events, true))
                GoToMap(events);
        }

        /// <summary>A tapped segment (the list's selection) or map button: that employee's positions.</summary>
        public void OpenIndividualMapAsync(BindableObject source)
        {
            // For a list, the tapped row is used; for any other control, such as a button in a
            // row, its binding context is used.
            var item = (source as ListView)?.SelectedItem ?? source.BindingContext;
            // A segment row resolves to the group that contains it, and anything else gives null
            // and does nothing.
            var group = item as OnTheClockGroup ?? ExpandedGroups.FirstOrDefault(g => g.Contains(item as OnTheClockEntry));
            if (group == null)
                return;
            // The map opens only if the employee's geolocation setting and events pass the base
            // checks.
            if (CheckGeolocationSetting(group.Employee.GeolocationSetting) && CheckGeolocationsAny(group.Employee.GeoLocationEvents))
                GoToMap(group.Employee.GeoLocationEvents);
        }

        /// <summary>
        /// Another name for the same action, used by the view.
        /// </summary>
        public void OpenMapAsync(BindableObject source) => OpenIndividualMapAsync(source);
    }
}
