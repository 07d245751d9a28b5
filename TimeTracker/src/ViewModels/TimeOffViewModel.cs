/*
 * Lists time off from the cache in two tabs, my own entries or every employee's, and changes the
 * status of the ticked entries in one API call. Changes to State, the employee and status filters,
 * the show-canceled box and DataSyncedMessage all lead to LoadEntries. LoadEntries filters and
 * sorts the entries, stripes the rows, then raises the action flags through UpdateChecked. The
 * indexer this[state] drives the tab colors and whether the employee picker shows.
 * UpdateStatusesAsync sends the ticked entries, writes the new status into the cache only when the
 * whole call succeeds, and reloads the list.
 */
using System.Collections.Generic;
using System.Linq;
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
    /// Time off (TimeOffView): my entries, or for an admin all of the team's ("All" tab) filtered by
    /// employee; filtered by status, ticked entries are submitted, reverted, rejected, approved or
    /// canceled together. Adding opens the user choice (admin) or the new entry for me.
    /// </summary>
    public class TimeOffViewModel : BaseViewModel, IHandle<DataSyncedMessage>
    {
        /// <summary>
        /// These are the two tab keys used with the indexer; the screen starts on STATE_MINE.
        /// </summary>
        public const string STATE_ALL = "STATE_ALL", STATE_MINE = "STATE_MINE";

        private string _state = STATE_MINE;
        private Employee _selectedEmployee;
        private TimeEntriesViewModel.FilterOption _selectedStatus;

        public TimeOffViewModel()
        {
            PageTitle = "Time Off";
            // Unlike the time entries screen, Canceled is a status filter here. Every status other
            // than AllOrDefault uses its enum name as its title.
            Statuses = new[] { EntryStatus.AllOrDefault, EntryStatus.Pending, EntryStatus.Submitted, EntryStatus.Rejected, EntryStatus.Approved, EntryStatus.Canceled }
                .Select(x => new TimeEntriesViewModel.FilterOption { Title = x == EntryStatus.AllOrDefault ? Common_AllEntries : x.ToString(), Value = (int)x }).ToList();
            _selectedStatus = Statuses[0];
            AddNewCommand = new Command(async () => await AddNewAsync());
            AllButtonCommand = new Command(() => State = STATE_ALL);
            MineButtonCommand = new Command(() => State = STATE_MINE);
            SingleCheckboxTapCommand = new Command<CheckedArgs>(args => UpdateChecked());
            // Select all writes IsSelectAllChecked onto every entry that shows a check box, then
            // raises the action flags.
            SelectAllCheckboxTapCommand = new Command<CheckedArgs>(args =>
            {
                TimeOffEntries.Where(x => x.ShowCheckBox).ToList().ForEach(x => x.IsChecked = IsSelectAllChecked);
                UpdateChecked();
            });
            // The show-canceled box changes the filter, so the list reloads.
            ShowCanceledEntriesCheckboxTapCommand = new Command<CheckedArgs>(args => LoadEntries());
        }

        /// <summary>Whether the tab (STATE_ALL or STATE_MINE) is the one shown.</summary>
        public bool this[string state] => _state == state;

        public string State
        {
            get => _state;
            set
            {
                _state = value;
                // Refresh is called because the tab colors and IsEmployeePickerVisible all derive
                // from _state; the list is then reloaded for the new tab.
                Refresh();
                LoadEntries();
            }
        }

        /// <summary>
        /// Admins and managers get the same rights here.
        /// </summary>
        public bool IsAdminMode => Settings.IsAdmin || FirmModel?.FirmResponse?.IsManager == true;
        public Color AllButtonBackgroundColor => this[STATE_ALL] ? Theme.COLOR_PAGE_HEADER : Color.White;
        public Color AllButtonTextColor => this[STATE_ALL] ? Color.White : Theme.COLOR_PAGE_HEADER;
        public Color MineButtonBackgroundColor => this[STATE_MINE] ? Theme.COLOR_PAGE_HEADER : Color.White;
        public Color MineButtonTextColor => this[STATE_MINE] ? Color.White : Theme.COLOR_PAGE_HEADER;
        public ICommand AddNewCommand { get; }
        public ICommand AllButtonCommand { get; }
        public ICommand MineButtonCommand { get; }
        public ICommand SingleCheckboxTapCommand { get; }
        public ICommand SelectAllCheckboxTapCommand { get; }
        public ICommand ShowCanceledEntriesCheckboxTapCommand { get; }

        public List<TimeEntriesViewModel.FilterOption> Statuses { get; }
        public List<Employee> Employees { get; private set; }
        public bool IsEmployeePickerVisible => this[STATE_ALL];
        public bool IsUserPickerOpened { get; set; }
        public bool IsStatusPickerOpened { get; set; }
        public bool IsSelectAllChecked { get; set; }
        public bool IsShowCanceledEntriesChecked { get; set; }

        public Employee SelectedEmployee
        {
            get => _selectedEmployee;
            set { _selectedEmployee = value; OnPropertyChanged(); LoadEntries(); }
        }

        public TimeEntriesViewModel.FilterOption SelectedStatus
        {
            get => _selectedStatus;
            // NotAllFilterSelected derives from the status, so its notice goes out with it.
            set { _selectedStatus = value; OnPropertyChanged(); OnPropertyChanged(nameof(NotAllFilterSelected)); LoadEntries(); }
        }

        private EntryStatus FilteredStatus => (EntryStatus)(SelectedStatus?.Value ?? 0);
        public bool NotAllFilterSelected => FilteredStatus != EntryStatus.AllOrDefault;

        public List<TimeOffEntry> TimeOffEntries { get; private set; } = new List<TimeOffEntry>();
        public bool ShowItemsList => TimeOffEntries.Count > 0;
        /// <summary>
        /// Only entries that show a check box count, even if IsChecked is true on others.
        /// </summary>
        private List<TimeOffEntry> CheckedEntries => TimeOffEntries.Where(x => x.IsChecked && x.ShowCheckBox).ToList();
        public bool HasCheckedItems => CheckedEntries.Count > 0;
        /// <summary>
        /// Submit works from Pending or Rejected. Revert works from Submitted, or from Approved for
        /// an admin. Reject and approve work from Submitted for an admin only. Cancel works from
        /// any single status except Canceled. With the all filter, every flag is false.
        /// </summary>
        public bool AllowSubmit => FilteredStatus == EntryStatus.Pending || FilteredStatus == EntryStatus.Rejected;
        public bool AllowRevert => FilteredStatus == EntryStatus.Submitted || FilteredStatus == EntryStatus.Approved && IsAdminMode;
        public bool AllowReject => IsAdminMode && FilteredStatus == EntryStatus.Submitted;
        public bool AllowApprove => IsAdminMode && FilteredStatus == EntryStatus.Submitted;
        public bool AllowCancel => FilteredStatus != EntryStatus.Canceled && FilteredStatus != EntryStatus.AllOrDefault;
        public string CancelButtonText => Common_Cancel;

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            _eventAggregator.SubscribeOnPublishedThread(this);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.TimeOff));
            // The employee list is built only on the first activation. Later activations just
            // reload from the cache.
            if (Employees != null)
            {
                LoadEntries();
                return;
            }
            Employees = _dataService.GetActiveEmployees().OrderBy(x => x.FullName).ToList();
            Employees.Insert(0, new Employee { FullName = Common_AllUsers });
            // The field is set directly, so the setter's LoadEntries does not run before the list
            // is complete.
            _selectedEmployee = Employees[0];
            Refresh();
            await LoadFromServiceAsync(_dataService.LoadEntriesAsync);
            LoadEntries();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
                _eventAggregator.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public Task HandleAsync(DataSyncedMessage message, CancellationToken cancellationToken)
        {
            LoadEntries();
            return Task.CompletedTask;
        }

        /// <summary>Fills the list from the cache: the tab's employees, the status, canceled ones only when asked; newest first.</summary>
        public void LoadEntries()
        {
            var employees = _dataService.GetActiveEmployees();
            // The mine tab uses the signed-in user. The all tab uses the chosen employee, where 0
            // (the all-users choice) matches everyone.
            var employeeId = this[STATE_MINE] ? Settings.UserId : SelectedEmployee?.EmployeeId ?? 0;
            var entries = _dataService.GetTimeOffEntries()
                .Where(x => (employeeId == 0 || x.EmployeeId == employeeId)
                    && (FilteredStatus == EntryStatus.AllOrDefault || x.TimeOffStatusId == FilteredStatus)
                    && (IsShowCanceledEntriesChecked || FilteredStatus == EntryStatus.Canceled || x.TimeOffStatusId != EntryStatus.Canceled))
                .OrderByDescending(x => x.Date).ThenBy(x => x.TimeOffId).ToList();
            // The rows alternate between white and a second color, starting with white. They are
            // counted after filtering, so the stripes stay regular.
            var isOdd = true;
            foreach (var entry in entries)
            {
                entry.EmployeeName = employees.FirstOrDefault(x => x.EmployeeId == entry.EmployeeId)?.FullName;
                entry.RowBackgroundColor = isOdd ? Color.White : Color.FromHex("#F5F5F6");
                isOdd = !isOdd;
            }
            // TimeOffEntries has a plain setter, so the list's notices are raised here by hand
            // before the flags.
            TimeOffEntries = entries;
            OnPropertyChanged(nameof(TimeOffEntries));
            OnPropertyChanged(nameof(ShowItemsList));
            UpdateChecked();
        }

        private void UpdateChecked()
        {
            foreach (var name in new[] { nameof(HasCheckedItems), nameof(AllowSubmit), nameof(AllowRevert), nameof(AllowReject), nameof(AllowApprove), nameof(AllowCancel) })
                OnPropertyChanged(name);
        }

        /// <summary>An admin chooses the users first; anyone else requests time off for themselves.</summary>
        public async Task AddNewAsync()
        {
            if (IsAdminMode)
            {
                await _navigationService.For<SelectUsersViewModel>().Navigate(true);
                return;
            }
            // A non-admin requests time off for themselves. The shared navigation parameters list
            // only this user and clear TimeOffCodes before the detail screen opens.
            _navParamsService.SelectedEmployeesId = new List<int> { Settings.UserId };
            _navParamsService.TimeOffCodes = null;
            await _navigationService.For<TimeOffDetailViewModel>().Navigate(true);
        }

        public async Task GoToDetailsPageAsync(ListView source)
        {
            var entry = source?.SelectedItem as TimeOffEntry;
            if (source != null)
                source.SelectedItem = null;
            if (entry != null)
                await _navigationService.For<TimeOffDetailViewModel>().WithParam(x => x.TimeOffId, entry.TimeOffId).Navigate(true);
        }

        /// <summary>
        /// Shows the entry's note in a popup.
        /// </summary>
        public void OnEditorClickAsync(TimeOffEntry entry) => ShowMessagePopupAsync(entry?.Note);

        public Task SubmitAsync() => UpdateStatusesAsync(EntryStatus.Submitted, Common_SuccessfullySubmitted);
        public Task RevertAsync() => UpdateStatusesAsync(EntryStatus.Pending, Common_SuccessfullyReverted);
        public Task ApproveAsync() => UpdateStatusesAsync(EntryStatus.Approved, Common_SuccessfullyApproved);
        /// <summary>
        /// A canceled entry is kept, but it is hidden unless canceled entries are shown or
        /// filtered.
        /// </summary>
        public Task CancelAsync() => UpdateStatusesAsync(EntryStatus.Canceled, Common_SuccessfullyUpdated);

        public async Task RejectAsync()
        {
            var reason = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(Common_RejectionMessage, Common_ReasonRejection, Common_Reject, Common_Cancel);
            if (reason.Ok)
                await UpdateStatusesAsync(EntryStatus.Rejected, Common_SuccessfullyRejected, reason.Text);
        }

        private async Task UpdateStatusesAsync(EntryStatus status, string done, string rejectDescription = null)
        {
            // The ticked entries are read before the await. With none ticked, or with no
            // connection, nothing happens.
            var entries = CheckedEntries;
            CheckConnection();
            if (entries.Count == 0 || !HasInternetConnection)
                return;
            ShowBusy(Common_UpdatingEntries);
            var response = await _apiClient.UpdateStatusesForTimeOffEntriesAsync(status, entries, rejectDescription);
            HideBusy();
            // The update is all or nothing: a failed response leaves every entry as it was.
            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError ?? response.ErrorMessage);
                return;
            }
            foreach (var entry in entries)
            {
                entry.TimeOffStatusId = status;
                // RejectDescription is written for every action, so any action other than reject
                // sets it to null.
                entry.RejectDescription = rejectDescription;
                entry.IsChecked = false;
            }
            _dataService.SaveTimeOffEntries(entries);
            // The select-all box is cleared along with the ticks, and its notice is raised by
            // hand.
            IsSelectAllChecked = false;
            OnPropertyChanged(nameof(IsSelectAllChecked));
            ShowToastMessage(done, ToastStatus.Success);
            LoadEntries();
        }
    }
}
