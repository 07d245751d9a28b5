/*
 * Builds a filterable list of time entries, breaks and time off for one user or the whole team,
 * grouped by day, and runs batch status changes on the ticked entries. Every filter setter, each
 * activation and the DataSyncedMessage handler call LoadEntries. LoadEntries reads the local cache
 * through _dataService, filters it, groups it into EntriesGroup objects and assigns TimeEntries.
 * That setter then calls UpdateChecked, which recomputes each day's check box and raises notices
 * for the action flags. The batch actions all go through UpdateStatusesAsync, which calls
 * _apiClient, writes the accepted changes back to the cache and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Models.TimeOff;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// My (or, with IsTeamManaging, the team's) time entries, breaks and time off, grouped by day and
    /// filtered by period, employee and status. With a status chosen, entries can be ticked and
    /// submitted, reverted, rejected, approved or deleted together; a tapped entry opens its screen.
    /// </summary>
    public class TimeEntriesViewModel : BaseViewModel, IHandle<DataSyncedMessage>
    {
        /// <summary>One choice of a filter picker (shown by its Title).</summary>
        public class FilterOption
        {
            public string Title { get; set; }
            /// <summary>
            /// For Dates this holds the length of the period in days, with 0 meaning no lower
            /// bound; for Statuses it holds the EntryStatus cast to int.
            /// </summary>
            public int Value { get; set; }
            public override string ToString() => Title;
        }

        /// <summary>The entries of one day: the date (Key), their total time, a check box for the day's unlocked entries.</summary>
        public class EntriesGroup : List<BaseEntry>, INotifyPropertyChanged
        {
            private bool _isGroupChecked;

            public EntriesGroup(DateTime day, IEnumerable<BaseEntry> entries) : base(entries)
            {
                // Minutes are summed over all entries of the day, so the hours can run past a day.
                // For example, entries of 1h 50m and 0h 25m give 110 + 25 = 135 minutes.
                var minutes = this.Sum(x => x.TotalHour * 60 + x.TotalMinute);
                // The weekday name is put in front of the firm's date format; when no firm
                // settings are loaded, month/day/year is used.
                Key = day.ToString("dddd, " + (Settings.FirmModel?.FirmResponse?.DateFormat ?? "MM/dd/yyyy"));
                // Integer division splits the total: 135 minutes gives 135 / 60 = 2 and 135 % 60 =
                // 15, shown as "2h 15m". The minute part is padded to two digits.
                TotalTime = minutes / 60 + "h " + (minutes % 60).ToString("00") + "m";
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public string Key { get; }
            public string TotalTime { get; }
            /// <summary>
            /// Only unlocked entries can be ticked, so a day whose entries are all locked has
            /// nothing to tick.
            /// </summary>
            public bool HasUnlockedTimeEntries => this.Any(x => !x.IsLocked);

            /// <summary>Ticking the day ticks (or clears) its unlocked entries.</summary>
            public bool IsGroupChecked
            {
                get => _isGroupChecked;
                set
                {
                    // The equality check keeps the entry loop and the notice from running again
                    // when the same value is written back.
                    if (_isGroupChecked == value) return;
                    _isGroupChecked = value;
                    foreach (var entry in this.Where(x => !x.IsLocked))
                        entry.IsChecked = value;
                    OnPropertyChanged();
                }
            }

            internal void UpdateChecked()
            {
                // This sets the field, not the property, so no entry's tick is changed. All() on
                // an empty sequence is true, so a day whose entries are all locked shows as
                // ticked.
                _isGroupChecked = this.Where(x => !x.IsLocked).All(x => x.IsChecked);
                OnPropertyChanged(nameof(IsGroupChecked));
            }

            /// <summary>
            /// With no argument, the calling member's name is sent, as in the IsGroupChecked
            /// setter.
            /// </summary>
            private void OnPropertyChanged([CallerMemberName] string name = null) =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private bool _isTeamManaging;
        private FilterOption _selectedDate;
        private Employee _selectedEmployee;
        private FilterOption _selectedStatus;
        private List<EntriesGroup> _timeEntries = new List<EntriesGroup>();

        public TimeEntriesViewModel()
        {
            PageTitle = TimeEntries_MyTimeEntries;
            Dates = new List<FilterOption>
            {
                new FilterOption { Title = Common_Today, Value = 1 },
                new FilterOption { Title = Common_Last7Days, Value = 7 },
                new FilterOption { Title = Common_Last30Days, Value = 30 },
                new FilterOption { Title = Common_Last12Months, Value = 365 },
                new FilterOption { Title = Common_AllDates, Value = 0 },
            };
            // The fields are set directly, so no load runs during construction. The list starts on
            // the last 30 days (index 2 of Dates) and on all statuses (index 0 of Statuses).
            _selectedDate = Dates[2];
            Statuses = new[] { EntryStatus.AllOrDefault, EntryStatus.Pending, EntryStatus.Submitted, EntryStatus.Rejected, EntryStatus.Approved }
                .Select(x => new FilterOption { Title = StatusTitle(x), Value = (int)x }).ToList();
            _selectedStatus = Statuses[0];
            // Both tap commands ignore their CheckedArgs. After a tick, they only recompute the
            // day boxes and the action flags.
            SingleCheckboxTapCommand = new Command<CheckedArgs>(args => UpdateChecked());
            GroupedCheckboxTapCommand = new Command<CheckedArgs>(args => UpdateChecked());
        }

        /// <summary>The team's entries (set by the menu) instead of my own.</summary>
        public bool IsTeamManaging
        {
            get => _isTeamManaging;
            set
            {
                // The setter does not reload the list; that happens on activation.
                // FilterPanelColumnDefinitions depends on this value, so its notice is raised
                // here.
                _isTeamManaging = value;
                PageTitle = value ? TimeEntries_TeamTimeEntries : TimeEntries_MyTimeEntries;
                OnPropertyChanged();
                OnPropertyChanged(nameof(FilterPanelColumnDefinitions));
            }
        }

        public List<FilterOption> Dates { get; }
        public List<FilterOption> Statuses { get; }
        public List<Employee> Employees { get; private set; }
        public bool IsDatePickerOpened { get; set; }
        public bool IsUserPickerOpened { get; set; }
        public bool IsStatusPickerOpened { get; set; }

        public FilterOption SelectedDate
        {
            get => _selectedDate;
            // Each filter setter reloads at once from the cache.
            set { _selectedDate = value; OnPropertyChanged(); LoadEntries(); }
        }

        public Employee SelectedEmployee
        {
            get => _selectedEmployee;
            set { _selectedEmployee = value; OnPropertyChanged(); LoadEntries(); }
        }

        public FilterOption SelectedStatus
        {
            get => _selectedStatus;
            // IsAllFilterSelected is derived from the status, so its notice goes out with it.
            set { _selectedStatus = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsAllFilterSelected)); LoadEntries(); }
        }

        /// <summary>Entries are ticked only while one status is filtered: the actions depend on it.</summary>
        public bool IsAllFilterSelected => (EntryStatus)(SelectedStatus?.Value ?? 0) == EntryStatus.AllOrDefault;

        /// <summary>
        /// While the status filter is at all statuses, every Allow flag below is false, so no batch
        /// action is offered.
        /// </summary>
        public bool ShowStatusPicker => FirmModel?.FirmResponse?.IsTimeEntryApprovalProcess == true;

        /// <summary>Period, employee (team only) and status pickers side by side.</summary>
        public ColumnDefinitionCollection FilterPanelColumnDefinitions => new ColumnDefinitionCollection
        {
            new ColumnDefinition { Width = GridLength.Star },
            new ColumnDefinition { Width = IsTeamManaging ? GridLength.Star : new GridLength(0) },
            new ColumnDefinition { Width = ShowStatusPicker ? GridLength.Star : new GridLength(0) },
        };

        public List<EntriesGroup> TimeEntries
        {
            get => _timeEntries;
            private set
            {
                // Assigning a new list raises its notices and then calls UpdateChecked, so the day
                // boxes and action flags follow every reload.
                _timeEntries = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsNoEntries));
                UpdateChecked();
            }
        }

        public BaseEntry SelectedEntry { get; set; }
        public bool IsNoEntries => TimeEntries.Count == 0;
        /// <summary>
        /// This depends on IsTeamManaging; UpdateChecked raises its notice.
        /// </summary>
        public string EmptyListTitle => IsTeamManaging ? TimeEntries_NoRecordsForTeamEnries : TimeEntries_NoRecords;

        public ICommand SingleCheckboxTapCommand { get; }
        public ICommand GroupedCheckboxTapCommand { get; }

        public bool HasCheckedItems => CheckedEntries.Any();
        private EntryStatus FilteredStatus => (EntryStatus)(SelectedStatus?.Value ?? 0);
        /// <summary>
        /// The flags allow a move only from the filtered status. In your own view you delete
        /// Pending entries, submit Pending or Rejected ones, and revert Submitted ones. In team
        /// view you reject or approve Submitted entries and revert Approved ones. For example, team
        /// view filtered to Submitted gives reject and approve true and revert false.
        /// </summary>
        public bool AllowDelete => !IsTeamManaging && FilteredStatus == EntryStatus.Pending;
        public bool AllowSubmit => !IsTeamManaging && (FilteredStatus == EntryStatus.Pending || FilteredStatus == EntryStatus.Rejected);
        public bool AllowRevert => FilteredStatus == EntryStatus.Submitted && !IsTeamManaging || FilteredStatus == EntryStatus.Approved && IsTeamManaging;
        public bool AllowReject => IsTeamManaging && FilteredStatus == EntryStatus.Submitted;
        public bool AllowApprove => IsTeamManaging && FilteredStatus == EntryStatus.Submitted;

        /// <summary>
        /// Ticked entries that are locked are left out, so every batch action works only on
        /// unlocked entries, across all days.
        /// </summary>
        private List<BaseEntry> CheckedEntries => TimeEntries.SelectMany(x => x).Where(x => x.IsChecked && !x.IsLocked).ToList();

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // The handler is subscribed on each activation and removed only when the screen
            // closes. Sync messages therefore also reload the list while another screen is on top.
            _eventAggregator.SubscribeOnPublishedThread(this);
            // Which menu page is announced depends on IsTeamManaging.
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(IsTeamManaging ? NavigationMenuPage.ManageTeamTimeEntries : NavigationMenuPage.ManageMyTimeEntries));
            // Shown again (a screen opened from here closed): the filters stay, the list is read again.
            if (Employees != null)
            {
                LoadEntries();
                return;
            }
            // This runs once, because Employees is null only until the first activation. The first
            // item has only a FullName and serves as the all-users choice. Its unset EmployeeId
            // reaches LoadEntries as 0, which matches every employee.
            var employees = _dataService.GetActiveEmployees().OrderBy(x => x.FullName).ToList();
            employees.Insert(0, new Employee { FullName = Common_AllUsers });
            Employees = employees;
            // The field is set instead of the property. That keeps the setter's LoadEntries from
            // running before the Employees notice goes out.
            _selectedEmployee = employees[0];
            OnPropertyChanged(nameof(Employees));
            OnPropertyChanged(nameof(SelectedEmployee));
            LoadEntries();

            // The list is shown from the cache first, then again after the data service's
            // LoadEntriesAsync has run through LoadFromServiceAsync.
            await LoadFromServiceAsync(_dataService.LoadEntriesAsync);
            LoadEntries();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // A deactivation that does not close the screen keeps the subscription.
            if (close)
                _eventAggregator.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public Task HandleAsync(DataSyncedMessage message, CancellationToken cancellationToken)
        {
            LoadEntries();
            return Task.CompletedTask;
        }

        /// <summary>Fills the list from the cache with the filters applied, newest day first.</summary>
        public void LoadEntries()
        {
            var entries = new List<BaseEntry>(_dataService.GetActiveTimeEntries());
            // Time entries and time off are merged into one BaseEntry list. Canceled time off is
            // dropped before any filter, so it never appears on this screen.
            entries.AddRange(_dataService.GetTimeOffEntries().Where(x => x.TimeOffStatusId != EntryStatus.Canceled));
            var employees = _dataService.GetActiveEmployees();
            // The period counts today as its first day. Today (1) gives AddDays(0), meaning today
            // only; Last 7 days (7) gives AddDays(-6). Value 0 uses DateTime.MinValue, so every
            // date passes.
            var from = SelectedDate.Value == 0 ? DateTime.MinValue : DateTime.Today.AddDays(1 - SelectedDate.Value);
            // Outside team mode, only the user's own entries pass. In team mode, 0 (the all-users
            // choice, or no choice) matches everyone.
            var employeeId = IsTeamManaging ? SelectedEmployee?.EmployeeId ?? 0 : Settings.UserId;
            var status = FilteredStatus;

            var filtered = entries.Where(x => x.Date.Date >= from
                    && (employeeId == 0 || x.EmployeeId == employeeId)
                    && (status == EntryStatus.AllOrDefault || Status(x) == status))
                .ToList();
            // Names come from the active employees only. An entry whose employee is not active
            // gets a null name.
            foreach (var entry in filtered)
                entry.EmployeeName = employees.FirstOrDefault(x => x.EmployeeId == entry.EmployeeId)?.FullName;
            // Days are listed newest first. Within a day, entries are sorted by employee name and
            // then by EntryId, which gives a fixed order across reloads.
            TimeEntries = filtered.GroupBy(x => x.Date.Date).OrderByDescending(x => x.Key)
                .Select(x => new EntriesGroup(x.Key, x.OrderBy(e => e.EmployeeName).ThenBy(e => e.EntryId))).ToList();
        }

        /// <summary>
        /// Time off is read by TimeOffStatusId; any other entry is treated as an API.TimeEntry and
        /// read by TimeEntryStatusId.
        /// </summary>
        private static EntryStatus Status(BaseEntry entry) =>
            entry is TimeOffEntry timeOff ? timeOff.TimeOffStatusId : ((API.TimeEntry)entry).TimeEntryStatusId;

        private static string StatusTitle(EntryStatus status)
        {
            switch (status)
            {
                case EntryStatus.Pending: return Common_Pending;
                case EntryStatus.Submitted: return Common_Submitted;
                case EntryStatus.Rejected: return Common_Rejected;
                case EntryStatus.Approved: return Common_Approved;
                // AllOrDefault, and any status without its own case, get the all-entries title.
                default: return Common_AllEntries;
            }
        }

        private void UpdateChecked()
        {
            // The day boxes are recomputed first, then the notices go out for the values derived
            // from CheckedEntries and the filter.
            foreach (var group in TimeEntries)
                group.UpdateChecked();
            foreach (var name in new[] { nameof(HasCheckedItems), nameof(AllowDelete), nameof(AllowSubmit), nameof(AllowRevert), nameof(AllowReject), nameof(AllowApprove), nameof(EmptyListTitle) })
                OnPropertyChanged(name);
        }

        /// <summary>A tapped entry opens its screen: a time entry or break its own, time off the time-off screen.</summary>
        public async Task GoToDetailsPage(ListView source)
        {
            // The bound SelectedEntry wins, and the ListView's item is the fallback. Both are
            // cleared before navigating, so the same row can be tapped again later.
            var entry = SelectedEntry ?? source?.SelectedItem as BaseEntry;
            SelectedEntry = null;
            if (source != null)
                source.SelectedItem = null;
            // An entry of any other type opens nothing.
            switch (entry)
            {
                case API.TimeEntry timeEntry:
                    await _navigationService.For<TimeEntryViewModel>().WithParam(x => x.TimeEntryId, timeEntry.TimeEntryId).Navigate(true);
                    break;
                case TimeOffEntry timeOff:
                    await _navigationService.For<TimeOffDetailViewModel>().WithParam(x => x.TimeOffId, timeOff.TimeOffId).Navigate(true);
                    break;
            }
        }

        public async Task Delete()
        {
            // Only ticked time entries count here. With only time off ticked, no dialog shows and
            // nothing is deleted.
            var entries = CheckedEntries.OfType<API.TimeEntry>().ToList();
            if (entries.Count == 0 || !await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(Common_DeleteEntryDalog, Common_Delete, Common_Yes, Common_No))
                return;
            // The AllOrDefault status is not used when deleting: UpdateStatusesAsync marks the
            // entries inactive instead and skips time off.
            await UpdateStatusesAsync(BatchStatus.Delete, EntryStatus.AllOrDefault, Common_DeletingEntry, Common_SuccessfullyDeleted, ToastStatus.DeletedEntry);
        }

        public Task SubmitTimeEntriesAsync() =>
            UpdateStatusesAsync(BatchStatus.Submit, EntryStatus.Submitted, TimeEntry_SubmittingEntry, Common_SuccessfullySubmitted, ToastStatus.SubmittedEntry);

        public Task RevertTimeEntriesAsync() =>
            UpdateStatusesAsync(BatchStatus.Revert, EntryStatus.Pending, Common_RevertingEntry, Common_SuccessfullyReverted, ToastStatus.RevertedEntry);

        public Task ApproveTimeEntriesAsync() =>
            UpdateStatusesAsync(BatchStatus.Approve, EntryStatus.Approved, TimeEntry_ApprovingEntry, Common_SuccessfullyApproved, ToastStatus.ApprovedEntry);

        /// <summary>Rejecting asks for the reason, which each rejected entry keeps.</summary>
        public async Task RejectTimeEntriesAsync()
        {
            var reason = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(Common_RejectionMessage, Common_ReasonRejection, Common_Reject, Common_Cancel);
            if (!reason.Ok)
                return;
            // The reason is written onto each ticked time entry and is also passed on as
            // rejectReason for the time off call.
            foreach (var entry in CheckedEntries.OfType<API.TimeEntry>())
                entry.RejectionNote = reason.Text;
            await UpdateStatusesAsync(BatchStatus.Reject, EntryStatus.Rejected, Common_RejectingEntry, Common_SuccessfullyRejected, ToastStatus.RejectedEntry, reason.Text);
        }

        /// <summary>
        /// Sends the ticked time entries to the batch call and the ticked time off to its status call;
        /// what the service accepted gets the new status (deleted: inactive) in the cache.
        /// </summary>
        private async Task UpdateStatusesAsync(BatchStatus batch, EntryStatus status, string busy, string done, ToastStatus toast, string rejectReason = null)
        {
            // A batch runs only with a connection and only while no other batch is busy. The
            // finally block clears IsBusy even if a call throws.
            CheckConnection();
            if (!HasInternetConnection || IsBusy)
                return;
            IsBusy = true;
            ShowBusy(busy);
            try
            {
                // The ticked entries are split by kind once, before any await.
                var timeEntries = CheckedEntries.OfType<API.TimeEntry>().ToList();
                var timeOff = CheckedEntries.OfType<TimeOffEntry>().ToList();
                string error = null;
                if (timeEntries.Count > 0)
                {
                    var response = await _apiClient.UpdateStatusesForTimeEntriesAsync(batch, timeEntries);
                    if (!response.Success)
                        error = response.MessageError ?? response.ErrorMessage;
                    // Each answer is handled on its own. An answer with an ErrorId, or one naming
                    // an entry not in this batch, leaves the entry unchanged and records its
                    // message. The accepted entries are still saved to the cache, so a partly
                    // failed batch keeps what succeeded.
                    foreach (var answer in response.TimeEntries ?? new List<TimeEntryBatchUpdateObjectResp>())
                    {
                        var entry = timeEntries.FirstOrDefault(x => x.TimeEntryId == answer.TimeEntryId);
                        if (answer.ErrorId != 0 || entry == null)
                        {
                            error = answer.ErrorMessage;
                            continue;
                        }
                        // Deleting keeps the entry in the cache but marks it inactive; every other
                        // action writes the new status.
                        if (batch == BatchStatus.Delete)
                            entry.IsActive = false;
                        else
                            entry.TimeEntryStatusId = status;
                        entry.IsChecked = false;
                        _dataService.SaveTimeEntry(entry);
                    }
                }
                // Time off is never deleted here. It is updated all or nothing, depending on the
                // response's Success flag.
                if (timeOff.Count > 0 && batch != BatchStatus.Delete)
                {
                    var response = await _apiClient.UpdateStatusesForTimeOffEntriesAsync(status, timeOff, rejectReason);
                    if (response.Success)
                    {
                        timeOff.ForEach(x => { x.TimeOffStatusId = status; x.IsChecked = false; });
                        _dataService.SaveTimeOffEntries(timeOff);
                    }
                    else
                        error = response.MessageError ?? response.ErrorMessage;
                }
                HideBusy();
                // A recorded error from either call is shown in a popup; otherwise the success
                // toast is shown.
                if (error != null)
                    ShowMessagePopupAsync(error);
                else
                    ShowToastMessage(done, toast);
            }
            finally
            {
                IsBusy = false;
            }
            // This reload runs only when no call threw. Changed entries then drop out of a
            // status-filtered list: for example, entries submitted under the Pending filter now
            // carry Submitted and are no longer shown.
            LoadEntries();
        }
    }
}
