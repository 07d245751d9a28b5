/*
 * Lists expense entries from the local data cache, filtered by employee and status and grouped
 * into one ExpenseGroup per day, and runs batch status changes on the entries the user ticks. On
 * activation it subscribes to sync messages, builds the employee filter, fetches expenses from the
 * service and then builds the list. LoadExpenses rebuilds the whole collection each time and is
 * called again when a filter changes, when a DataSyncedMessage arrives and when a batch change
 * finishes. The ticks live on the entries and are read back through CheckedEntries. _isDataLoaded
 * keeps the filter setters and the message handler from loading anything before LoadData has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The expense list (ExpensesView): the user's own entries, or with IsTeamManaging those of the
    /// whole team, grouped by day with the day's total. With a status chosen the entries can be
    /// ticked and deleted, or (team) approved, rejected or reverted to pending.
    /// </summary>
    public class ExpensesViewModel : BaseViewModel, IHandle<DataSyncedMessage>
    {
        /// <summary>One day of the list: its heading, the total of its entries and its check box.</summary>
        public class ExpenseGroup : List<ExpenseEntry>, INotifyPropertyChanged
        {
            /// <summary>
            /// The total is summed once here and not recomputed, so a changed entry needs a new
            /// group. For example, entries of 12.50 and 7.50 give a TotalCost of 20.00.
            /// </summary>
            public ExpenseGroup(IGrouping<string, ExpenseEntry> group) : base(group)
            {
                Key = group.Key;
                TotalCost = this.Sum(x => x.TotalCost);
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public string Key { get; }
            public decimal TotalCost { get; }
            /// <summary>
            /// Bound two-way to the day's box and compared with WasGroupChecked to find the days
            /// just toggled.
            /// </summary>
            public bool IsGroupChecked { get; set; }
            /// <summary>
            /// The value last applied to the day's entries, so a day whose box did not change
            /// leaves its entries' own ticks alone.
            /// </summary>
            internal bool WasGroupChecked;
        }

        public class StatusFilter : PickerItem
        {
            public ExpenseEntryStatus Status { get; set; }
            public string FilterName { get; set; }
            public override string Name => FilterName;
        }

        public class EmployeeFilter : PickerItem
        {
            public Employee Employee { get; set; }
            /// <summary>
            /// The row with no Employee stands for all users; LoadExpenses reads its null
            /// EmployeeId as no employee filter.
            /// </summary>
            public override string Name => Employee?.FullName ?? Res.Res.Common_AllUsers;
        }

        /// <summary>
        /// Set by LoadData; until then the filter setters only store the choice.
        /// </summary>
        private bool _isDataLoaded;
        private StatusFilter _selectedStatus;
        private EmployeeFilter _selectedEmployee;

        public ExpensesViewModel()
        {
            // The boxes are bound two-way, so the commands only carry a day's tick to its entries.
            GroupedCheckboxTapCommand = new Command(() =>
            {
                // Only days whose box differs from the state last applied are handled. For
                // example, a day just ticked has true against false, so all its entries become
                // ticked while other days keep their single ticks.
                foreach (var group in Expenses.Where(x => x.IsGroupChecked != x.WasGroupChecked))
                {
                    group.WasGroupChecked = group.IsGroupChecked;
                    foreach (var entry in group)
                        entry.IsChecked = group.IsGroupChecked;
                }
                // The action flags depend on the ticked entries, so they are raised after every
                // change.
                NotifyOfCheckedItems();
            });
            // A single box is bound to its entry, so only the derived flags need raising.
            SingleCheckboxTapCommand = new Command(NotifyOfCheckedItems);
        }

        /// <summary>Set by the menu: the team's expenses instead of the user's own.</summary>
        public bool IsTeamManaging { get; set; }

        /// <summary>
        /// LoadExpenses replaces this collection instead of editing it, and then raises the
        /// property by name.
        /// </summary>
        public ObservableCollectionExtended<ExpenseGroup> Expenses { get; private set; } = new ObservableCollectionExtended<ExpenseGroup>();

        public bool IsNoRecords { get; private set; }

        /// <summary>
        /// All comes first and means no status filter; it also turns every batch action off.
        /// </summary>
        public List<StatusFilter> Statuses { get; } = new List<StatusFilter>
        {
            new StatusFilter { Status = ExpenseEntryStatus.All, FilterName = Res.Res.Common_AllEntries },
            new StatusFilter { Status = ExpenseEntryStatus.Pending, FilterName = Res.Res.Common_Pending },
            new StatusFilter { Status = ExpenseEntryStatus.Approved, FilterName = Res.Res.Common_Approved },
            new StatusFilter { Status = ExpenseEntryStatus.Rejected, FilterName = Res.Res.Common_Rejected },
        };

        public StatusFilter SelectedStatus
        {
            get => _selectedStatus;
            set
            {
                _selectedStatus = value;
                OnPropertyChanged();
                // IsAllFilterSelected is derived from the status, so it is raised together with
                // it.
                OnPropertyChanged(nameof(IsAllFilterSelected));
                if (_isDataLoaded)
                    LoadExpenses();
            }
        }

        /// <summary>
        /// The all-users row comes first, then the active employees by full name; the list is null
        /// until LoadData runs.
        /// </summary>
        public List<EmployeeFilter> Employees { get; private set; }

        public EmployeeFilter SelectedEmployee
        {
            get => _selectedEmployee;
            set
            {
                _selectedEmployee = value;
                OnPropertyChanged();
                if (_isDataLoaded)
                    LoadExpenses();
            }
        }

        public bool IsStatusPickerOpened { get; set; }
        public bool IsUserPickerOpened { get; set; }

        /// <summary>Statuses exist where the team's expenses are approved (always in the team's list).</summary>
        public bool ShowStatusPicker => IsTeamManaging || Settings.FirmModel.FirmResponse.IsExpenseEntryApprovalProcess;

        /// <summary>Entries are ticked only within one status, so the actions fit them all.</summary>
        public bool IsAllFilterSelected => SelectedStatus == null || SelectedStatus.Status == ExpenseEntryStatus.All;

        public ICommand GroupedCheckboxTapCommand { get; }
        public ICommand SingleCheckboxTapCommand { get; }

        /// <summary>
        /// CheckedEntries is rebuilt from every group on each read.
        /// </summary>
        public bool HasCheckedItems => CheckedEntries.Count > 0;
        /// <summary>
        /// Only an exact Pending filter allows deletion. With All or no status chosen, every action
        /// is off.
        /// </summary>
        public bool AllowDelete => Is(ExpenseEntryStatus.Pending);
        public bool AllowApprove => IsTeamManaging && (Is(ExpenseEntryStatus.Pending) || Is(ExpenseEntryStatus.Rejected));
        public bool AllowReject => IsTeamManaging && Is(ExpenseEntryStatus.Pending);
        public bool AllowRevert => IsTeamManaging && (Is(ExpenseEntryStatus.Approved) || Is(ExpenseEntryStatus.Rejected));

        /// <summary>
        /// A null SelectedStatus compares unequal to every status, so all Allow flags stay false
        /// until a status is picked.
        /// </summary>
        private bool Is(ExpenseEntryStatus status) => SelectedStatus?.Status == status;

        private List<ExpenseEntry> CheckedEntries => Expenses.SelectMany(x => x).Where(x => x.IsChecked).ToList();

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            PageTitle = IsTeamManaging ? Res.Res.Expenses_MyTeamExpenses : Res.Res.Expenses_MyExpenses;
            // Tells the menu which entry to highlight; the own list and the team list are
            // different menu pages that share this class.
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(IsTeamManaging ? NavigationMenuPage.ManageTeamExpenses : NavigationMenuPage.ManageMyExpenses));
            // Later activations skip the subscription once _isDataLoaded is true.
            if (!_isDataLoaded)
                _eventAggregator.SubscribeOnPublishedThread(this);
            // Before the first sync there is nothing cached to filter, so the screen stays empty
            // until it is activated again.
            if (!IsInitialSyncCompleted)
                return;
            // Shows the cached entries at once, before the service call.
            LoadData();

            // The cache holds only what was synced since this device's first sync: every entry comes from the service.
            await LoadFromServiceAsync(_dataService.LoadExpensesAsync);
            // Rebuilds the list with what the service returned.
            LoadExpenses();
        }

        private void LoadData()
        {
            // The empty filter row is prepended, so index 0 is "all users". SelectedEmployee is
            // not set here; a null selection also means all users.
            Employees = new[] { new EmployeeFilter() }
                .Concat(_dataService.GetActiveEmployees().OrderBy(x => x.FullName).Select(x => new EmployeeFilter { Employee = x }))
                .ToList();
            OnPropertyChanged(nameof(Employees));
            // Set before LoadExpenses so that later filter changes reload the list.
            _isDataLoaded = true;
            LoadExpenses();
        }

        /// <summary>The entries of the user (or the chosen employee), of the chosen status, newest day first.</summary>
        private void LoadExpenses()
        {
            // The own list always uses the user's id and ignores the employee picker. In the team
            // list, no choice or the all-users row gives null, which keeps every employee.
            var employeeId = IsTeamManaging ? SelectedEmployee?.Employee?.EmployeeId : Settings.UserId;
            // No status chosen behaves as All.
            var status = SelectedStatus?.Status ?? ExpenseEntryStatus.All;
            // Sorting comes before grouping because GroupBy keeps the order in which keys first
            // appear, so days run newest first. The key is the short date string in the current
            // culture, so entries of one calendar day share a group whatever their time.
            var groups = _dataService.GetExpenses()
                .Where(x => x.IsActive && (employeeId == null || x.EmployeeId == employeeId) && (status == ExpenseEntryStatus.All || x.ExpenseEntryStatusId == status))
                .OrderByDescending(x => x.Date)
                .GroupBy(x => x.Date.ToString("d"))
                .Select(x => new ExpenseGroup(x))
                .ToList();
            // A fresh collection replaces the old one, and the new groups start with their day
            // boxes unticked.
            Expenses = new ObservableCollectionExtended<ExpenseGroup>();
            Expenses.AddRange(groups);
            IsNoRecords = Expenses.Count == 0;
            OnPropertyChanged(nameof(Expenses));
            OnPropertyChanged(nameof(IsNoRecords));
            // The action flags must follow the new groups' ticked entries.
            NotifyOfCheckedItems();
        }

        private void NotifyOfCheckedItems()
        {
            foreach (var name in new[] { nameof(HasCheckedItems), nameof(AllowDelete), nameof(AllowApprove), nameof(AllowReject), nameof(AllowRevert) })
                OnPropertyChanged(name);
        }

        public async Task GoToDetailsPageAsync(ListView listView)
        {
            // The selection is cleared so the same row can be tapped again; a null selection
            // returns without navigating.
            var entry = listView.SelectedItem as ExpenseEntry;
            listView.SelectedItem = null;
            if (entry == null)
                return;
            // Opens the single-expense screen with this entry as its Expense.
            await _navigationService.For<ExpenseViewModel>().WithParam(x => x.Expense, entry).Navigate(true);
        }

        public Task Delete()
        {
            return ChangeStatusAsync(BatchStatus.Delete, Res.Res.Common_SuccessfullyDeleted);
        }

        public Task ApproveExpenseEntriesAsync()
        {
            return ChangeStatusAsync(BatchStatus.Approve, Res.Res.Common_SuccessfullyApproved);
        }

        public Task RejectExpenseEntriesAsync()
        {
            return ChangeStatusAsync(BatchStatus.Reject, Res.Res.Common_SuccessfullyRejected);
        }

        public Task RevertExpenseEntriesAsync()
        {
            return ChangeStatusAsync(BatchStatus.Revert, Res.Res.Common_SuccessfullyReverted);
        }

        /// <summary>Sends the ticked entries with the new status, then syncs and shows the list again.</summary>
        private async Task ChangeStatusAsync(BatchStatus status, string done)
        {
            // Takes one snapshot of the ticks before any await, so later changes do not alter what
            // is sent.
            var entries = CheckedEntries;
            if (entries.Count == 0)
                return;
            // Status changes need the service; nothing is queued offline.
            if (!ConnectivityHelper.HasConnection())
            {
                ShowMessagePopupAsync(Res.Res.Expenses_ExpenseOfflineModeMessage);
                return;
            }
            ShowBusy(Res.Res.Common_UpdatingEntries);
            var response = await _apiClient.UpdateStatusesForExpenseEntriesAsync(status, entries);
            // A failed call reports its own message. A successful call may still carry per-entry
            // errors, and only the first entry with a nonzero ErrorId is reported.
            var error = !response.Success ? response.MessageError
                : response.ExpenseEntries?.FirstOrDefault(x => x.ErrorId != 0)?.ErrorMessage;
            // Syncs even after an error, so the cache matches whatever the service did apply.
            var syncError = await _dataService.SyncAsync();
            HideBusy();
            LoadExpenses();
            // The call's error takes precedence over the sync's; the success toast appears only
            // when both are null or empty.
            if (!string.IsNullOrEmpty(error ?? syncError))
                ShowMessagePopupAsync(error ?? syncError);
            else
                ShowToastMessage(done, ToastStatus.Success);
        }

        /// <summary>
        /// A sync anywhere, such as from the menu, rebuilds the list; the message is ignored before
        /// the first load.
        /// </summary>
        public Task HandleAsync(DataSyncedMessage message, CancellationToken cancellationToken)
        {
            if (_isDataLoaded)
                LoadExpenses();
            return Task.CompletedTask;
        }
    }
}
