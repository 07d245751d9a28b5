/*
 * Edits one time entry or break. OnActivateAsync loads it once by TimeEntryId from the data
 * service, or creates a new one for the current user, and copies its fields into the bound
 * properties. The picker methods open search picker screens. The choice comes back as an
 * ItemSelectedFromPickerMessage, which HandleAsync routes by type into the matching Selected
 * property. SaveAsync validates, copies the properties back into the entry and passes it to
 * SendAsync, which saves through the data service and publishes DataSyncedMessage so the list
 * screens reload. DeleteAsync sends a one-entry delete batch to the API client and marks the entry
 * inactive in the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of a time entry (its view: Views/TimeEntryView): a new one, or with TimeEntryId the
    /// entry (or break) to edit or delete. Client/project, activity, task code and payroll come from the search
    /// pickers; saving refuses an entry without client or activity or without time. From a new entry a break can be taken.
    /// </summary>
    public partial class TimeEntryViewModel : BaseViewModel, IHandle<ItemSelectedFromPickerMessage>
    {
        /// <summary>
        /// The entry being edited. It is null until the first activation and is replaced by a new
        /// one after a save that keeps the screen open.
        /// </summary>
        private TimeEntry _entry;
        private ClientProject _selectedClient;
        private Activity _selectedActivity;

        /// <summary>
        /// In this mode the client and date come from the navigation parameters, taking a break is
        /// not offered, and the saved entry is published in an AddedTimeEntryToInvoiceMessage.
        /// </summary>
        public bool IsAddingToInvoiceMode { get; set; }

        /// <summary>The entry to edit; 0 for a new one.</summary>
        public int TimeEntryId { get; set; }

        public DateTime Date { get; set; } = DateTime.Today;
        /// <summary>
        /// Hours and Minutes hold the typed text. Validate and SaveAsync parse it, with blank text
        /// counted as 0.
        /// </summary>
        public string Hours { get; set; }
        public string Minutes { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A break skips the client and activity checks and keeps its own client and activity when
        /// saved.
        /// </summary>
        public bool IsBreakEntry => _entry?.IsBreakEntry == true;
        /// <summary>
        /// An entry counts as existing whenever TimeEntryId is non-zero, even if no cached entry
        /// was found for it.
        /// </summary>
        public bool IsExisting => TimeEntryId != 0;
        public bool CanTakeBreak => !IsExisting && !IsAddingToInvoiceMode;

        /// <summary>An approved entry can only be looked at.</summary>
        public bool IsReadOnly => _entry?.TimeEntryStatusId == EntryStatus.Approved;

        public string ClientLabel => FirmModel?.FirmResponse?.ClientProjectLabel;
        public string ActivityLabel => FirmModel?.FirmResponse?.ActivityLabel;

        public ClientProject SelectedClient
        {
            get => _selectedClient;
            // ClientTitle is derived from the selection, so its notice goes out with it.
            set { _selectedClient = value; OnPropertyChanged(); OnPropertyChanged(nameof(ClientTitle)); }
        }

        public Activity SelectedActivity
        {
            get => _selectedActivity;
            set { _selectedActivity = value; OnPropertyChanged(); OnPropertyChanged(nameof(ActivityTitle)); }
        }

        public string ClientTitle => SelectedClient?.Name ?? Common_PleaseSelect;
        public string ActivityTitle => SelectedActivity?.Name ?? Common_PleaseSelect;

        /// <summary>The task code and payroll of the entry, offered where the firm has task codes / tracks payroll.</summary>
        public TaskCode SelectedTaskCode { get; set; }
        public Payroll SelectedPayroll { get; set; }
        /// <summary>
        /// Each read asks the data service for the task codes again.
        /// </summary>
        public bool HasTaskCodes => _dataService.GetTaskCodes().Count > 0;
        public string TaskCodeTitle => SelectedTaskCode?.Name ?? Common_PleaseSelect;
        public string PayrollTitle => SelectedPayroll?.Name ?? Common_PleaseSelect;

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            _eventAggregator.SubscribeOnPublishedThread(this);
            // A set _entry means the screen is coming back, for example from a picker. Loading is
            // skipped so the chosen values and typed text stay.
            if (_entry != null)
                return;
            PageTitle = IsExisting ? TimeEntry_TimeEntry : TimeEntry_NewTimeEntry;
            // A new entry belongs to the signed-in user. For an id that is not in the cache,
            // _entry stays null and the fields stay empty.
            _entry = IsExisting ? _dataService.GetTimeEntryById(TimeEntryId) : new TimeEntry { EmployeeId = Settings.UserId };
            if (IsExisting && _entry != null)
            {
                Date = _entry.Date;
                Hours = _entry.TotalHour.ToString();
                // Minutes are padded to two digits, so 5 shows as "05".
                Minutes = _entry.TotalMinute.ToString("00");
                Description = _entry.Description;
                // The client choice is a ClientProject, so one lookup by client id and project id
                // restores both.
                SelectedClient = _dataService.GetClientProjectById(_entry.ClientId, _entry.ProjectId, true);
                SelectedActivity = _dataService.GetActiveActivities().FirstOrDefault(x => x.ActivityId == _entry.ActivityId);
                SelectedTaskCode = _dataService.GetTaskCodes().FirstOrDefault(x => x.TaskCodeId == _entry.TaskCodeId);
                SelectedPayroll = _dataService.GetPayrolls().FirstOrDefault(x => x.PayrollId == _entry.PayrollId);
            }
            else if (IsAddingToInvoiceMode && _navParamsService.NewEntryForInvoiceParameters != null)
            {
                // A new entry for an invoice starts with the invoice's client and its from-date.
                SelectedClient = _navParamsService.NewEntryForInvoiceParameters.Client;
                Date = _navParamsService.NewEntryForInvoiceParameters.FromDate;
            }
            Refresh();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
                _eventAggregator.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>Clients and their projects, one group per client.</summary>
        public async Task OpenClientPicker()
        {
            // Client projects are grouped by client name, giving one heading per client with its
            // projects listed under it.
            var groups = _dataService.GetActiveClientProjects().GroupBy(x => x.ClientName)
                .Select(x => { var group = new GroupPickerItem { Heading = x.Key }; group.AddRange(x); return group; }).ToList();
            await _navigationService.For<SearchPickerGroupViewModel>()
                .WithParam(x => x.Parameter, new SearchPickerParameters { Title = ClientLabel, GroupItems = groups, SelectedItem = SelectedClient })
                .Navigate(true);
        }

        public async Task OpenActivityPicker()
        {
            await _navigationService.For<SearchPickerViewModel>()
                .WithParam(x => x.Parameter, new SearchPickerParameters
                {
                    Title = ActivityLabel,
                    Items = _dataService.GetActiveActivities().Cast<PickerItem>().ToList(),
                    SelectedItem = SelectedActivity,
                })
                .Navigate(true);
        }

        public Task OpenTaskCodePicker() => OpenPicker(TimeEntry_TaskCode, _dataService.GetTaskCodes(), SelectedTaskCode);

        public Task OpenPayrollPicker() => OpenPicker(TimeEntry_Payroll, _dataService.GetPayrolls(), SelectedPayroll);

        private Task OpenPicker(string title, IEnumerable<PickerItem> items, PickerItem selected) =>
            _navigationService.For<SearchPickerViewModel>()
                .WithParam(x => x.Parameter, new SearchPickerParameters { Title = title, Items = items.ToList(), SelectedItem = selected })
                .Navigate(true);

        /// <summary>
        /// The item's type decides which field it fills; an item of any other type is ignored.
        /// </summary>
        public Task HandleAsync(ItemSelectedFromPickerMessage message, CancellationToken cancellationToken)
        {
            if (message.Item is ClientProject client)
                SelectedClient = client;
            else if (message.Item is Activity activity)
                SelectedActivity = activity;
            else if (message.Item is TaskCode taskCode)
                SelectedTaskCode = taskCode;
            else if (message.Item is Payroll payroll)
                SelectedPayroll = payroll;
            return Task.CompletedTask;
        }

        /// <summary>The reason the entry cannot be saved as it stands, or null.</summary>
        public string Validate()
        {
            // The checks run in order, and the first failure is returned.
            if (IsReadOnly)
                return TimeEntry_EntryApprovedCannotEditedMessage;
            if (!IsBreakEntry && SelectedClient == null)
                return ClientLabel + " " + ChangePassword_IsRequired;
            if (!IsBreakEntry && SelectedActivity == null)
                return ActivityLabel + " " + ChangePassword_IsRequired;
            // Hours must be a non-negative integer and minutes 0 to 59. For example, "2" and ""
            // give 120 minutes and pass; "" and "" give 0 and fail on total time; "1" and "75"
            // fail as badly formed.
            if (!int.TryParse(string.IsNullOrWhiteSpace(Hours) ? "0" : Hours, out var hours) || hours < 0
                || !int.TryParse(string.IsNullOrWhiteSpace(Minutes) ? "0" : Minutes, out var minutes) || minutes < 0 || minutes > 59)
                return TimeEntry_NotParseTotalTimeFormatIncorected;
            return hours * 60 + minutes <= 0 ? TimeEntry_TotalTimeMustGreaterNull : null;
        }

        /// <summary>Sends the entry to the service (offline: keeps it on the device for the next sync).</summary>
        public async Task SaveAsync()
        {
            var error = Validate();
            if (error != null)
            {
                ShowMessagePopupAsync(error);
                return;
            }
            var entry = _entry;
            // Date.Date drops any time of day before the conversion to a Unix timestamp.
            entry.TimeEntryDate = Date.Date.DateTimeToUnixTimestamp();
            // Validate has just accepted this same text, so int.Parse succeeds here.
            entry.TotalHour = int.Parse(string.IsNullOrWhiteSpace(Hours) ? "0" : Hours);
            entry.TotalMinute = int.Parse(string.IsNullOrWhiteSpace(Minutes) ? "0" : Minutes);
            entry.Description = Description;
            if (!IsBreakEntry)
            {
                entry.ClientId = SelectedClient.ClientId;
                entry.ProjectId = SelectedClient.ProjectId;
                entry.ClientName = SelectedClient.Name;
                entry.ActivityId = SelectedActivity.ActivityId;
                entry.ActivityName = SelectedActivity.Name;
                // Task code and payroll are optional and are stored as null when none is chosen.
                entry.TaskCodeId = SelectedTaskCode?.TaskCodeId;
                entry.PayrollId = SelectedPayroll?.PayrollId;
            }
            // A failed save leaves the screen and its fields as they are.
            if (!await SendAsync(entry))
                return;
            if (IsAddingToInvoiceMode)
                await _eventAggregator.PublishOnUIThreadAsync(new AddedTimeEntryToInvoiceMessage(entry));
            // Opened from the menu (the first page), the screen stays for the next entry.
            if (Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.FlyoutPage flyout && flyout.Detail.Navigation.NavigationStack.Count == 1)
            {
                // Only the time and description are reset; date, client, activity, task code and
                // payroll keep their values for the next entry.
                _entry = new TimeEntry { EmployeeId = Settings.UserId };
                Hours = Minutes = Description = null;
                Refresh();
            }
            else
                await _navigationService.GoBackAsync(true);
        }

        /// <summary>Saves an entry (a time entry or a break): true when the service (or, offline, the device) kept it.</summary>
        internal async Task<bool> SendAsync(TimeEntry entry)
        {
            ShowBusy(Common_Saving);
            // An error string from the data service means the entry was not kept; it is shown and
            // false is returned.
            var error = await _dataService.SendTimeEntryAsync(entry);
            HideBusy();
            if (error != null)
            {
                ShowMessagePopupAsync(error);
                return false;
            }
            // DataSyncedMessage makes the list screens reload from the cache.
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            // IsOffline is read after the save. An entry kept only on the device gets a popup
            // instead of the toast.
            if (entry.IsOffline)
                ShowMessagePopupAsync(Common_YouOfflinEntrySavedDeviceMessage);
            else
                ShowToastMessage(Common_SuccessfullyUpdated, ToastStatus.Success);
            return true;
        }

        /// <summary>After the user confirms, the service deletes the entry; the device drops it.</summary>
        public async Task DeleteAsync()
        {
            // A new entry has nothing to delete, so the method returns before asking.
            if (!IsExisting || !await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(Common_DeleteEntryDalog, Common_Delete, Common_Yes, Common_No))
                return;
            ShowBusy(Common_DeletingEntry);
            // This uses the same batch call as the list screen. Success needs the overall flag and
            // a first answer with ErrorId 0.
            var response = await _apiClient.UpdateStatusesForTimeEntriesAsync(BatchStatus.Delete, new List<TimeEntry> { _entry });
            HideBusy();
            var answer = response.TimeEntries?.FirstOrDefault();
            if (!response.Success || answer == null || answer.ErrorId != 0)
            {
                // The per-entry message is preferred over the response's message.
                ShowMessagePopupAsync(answer?.ErrorMessage ?? response.MessageError);
                return;
            }
            // As with batch deletes, the entry stays in the cache marked inactive rather than
            // being removed.
            _entry.IsActive = false;
            _dataService.SaveTimeEntry(_entry);
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            ShowToastMessage(Common_SuccessfullyDeleted, ToastStatus.DeletedEntry);
            await _navigationService.GoBackAsync(true);
        }

        /// <summary>Opens the firm's breaks to take one.</summary>
        public Task TakeBreakAsync() => _navigationService.For<ChooseBreakViewModel>().Navigate(true);
    }
}
