/*
 * OnActivateAsync loads the firm's days off and hours per day, then either rebuilds one row from
 * the saved entry or seeds a new request with a single row through AddDay. AddRow,
 * OnRemoveBtnClick and RecalculateTotalCommand keep TotalTime and the remove button in step with
 * Items. SaveAsync runs Validate first, then sends the cross product of employees and rows in one
 * request, stores the returned entries locally, clears the hand-off values in
 * NavigatedParamsService and goes back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeTracker.Messages;
using TimeTracker.Models.TimeOff;
using Caliburn.Micro;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of a time-off request (its view: Views/TimeOffDetailView): for the employees and
    /// codes SelectUsersViewModel (or the time-off list, for me) leaves in NavigatedParamsService, a
    /// code, a payroll, a note and one row per day with its hours; or, with TimeOffId, a saved entry to look at
    /// and, while it is pending or rejected, change. Days of the week the firm takes no time off on
    /// are refused, as are rows without time.
    /// </summary>
    public partial class TimeOffDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Null for a new request; otherwise the saved entry, whose status decides IsAllowEdit and
        /// is copied onto the entries SaveAsync sends.
        /// </summary>
        private TimeOffEntry _entry;
        private List<int> _employeeIds = new List<int>();
        private List<DayOfWeek> _daysOff = new List<DayOfWeek>();
        /// <summary>
        /// Stays 8 when the settings call fails; AddDay fills each new row with this many hours.
        /// </summary>
        private int _hoursPerDay = 8;
        /// <summary>
        /// True when the codes came from the user-choice screen, which SaveAsync then drops from
        /// the back stack before going back.
        /// </summary>
        private bool _fromSelectUsers;

        public TimeOffDetailViewModel()
        {
            // Only re-raises TotalTime; the total is recomputed from Items on every read, so a
            // changed row shows in the sum only after this runs.
            RecalculateTotalCommand = new Command(() => OnPropertyChanged(nameof(TotalTime)));
        }

        /// <summary>The saved entry to open; 0 for a new request.</summary>
        public int TimeOffId { get; set; }

        public List<TimeOffCode> TimeOffCodes { get; private set; } = new List<TimeOffCode>();
        public TimeOffCode SelectedTimeOffCode { get; set; }
        /// <summary>The payrolls the employees' time off can be booked to, where the firm tracks payroll.</summary>
        public List<TimeOffPayroll> Payrolls { get; private set; } = new List<TimeOffPayroll>();
        public TimeOffPayroll SelectedPayroll { get; set; }
        public string Note { get; set; }
        public string EmployeeNames { get; private set; }
        public ObservableCollection<TimeOffDetailModel> Items { get; } = new ObservableCollection<TimeOffDetailModel>();
        /// <summary>
        /// Hours 0 to 24 inclusive; minutes in quarter-hour steps.
        /// </summary>
        public List<int> Hours { get; } = Enumerable.Range(0, 25).ToList();
        public List<int> Minutes { get; } = new List<int> { 0, 15, 30, 45 };
        public ICommand RecalculateTotalCommand { get; }

        /// <summary>
        /// A new request is always editable; a saved one only while pending or rejected.
        /// </summary>
        public bool IsAllowEdit => _entry == null || _entry.TimeOffStatusId == EntryStatus.Pending || _entry.TimeOffStatusId == EntryStatus.Rejected;
        public bool IsVisibleRemoveButton => IsAllowEdit && Items.Count > 1;
        /// <summary>
        /// Opening a saved entry builds exactly one row, so days can be added only to a new
        /// request.
        /// </summary>
        public bool CanAddDay => IsAllowEdit && _entry == null;

        public string TotalTime
        {
            get
            {
                // Rows of 7h 30m and 8h 45m give 450 + 525 = 975 minutes, shown as "16h 15m".
                var minutes = Items.Sum(x => x.Hour * 60 + x.Minute);
                return minutes / 60 + "h " + (minutes % 60).ToString("00") + "m";
            }
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // Coming back to this screen keeps the rows being edited instead of loading them
            // again.
            if (Items.Count > 0)
                return;
            PageTitle = "Time Off";
            var settings = await _apiClient.GetTimeOffSettingsAsync();
            if (settings.Success)
            {
                // A null list keeps the days off already held, empty at first.
                _daysOff = settings.DaysOfWeekOff ?? _daysOff;
                _hoursPerDay = settings.HoursPerDay;
            }

            _entry = TimeOffId == 0 ? null : _dataService.GetTimeOffEntryById(TimeOffId);
            if (_entry != null)
            {
                _employeeIds = new List<int> { _entry.EmployeeId };
                TimeOffCodes = _dataService.GetTimeOffCodes();
                SelectedTimeOffCode = TimeOffCodes.FirstOrDefault(x => x.TimeOffCodeId == _entry.TimeOffCodeId);
                Note = _entry.Note;
                AddRow(_entry.Date, _entry.TotalHour, _entry.TotalMinute, _entry.TimeOffId);
            }
            else
            {
                // With no employees chosen, the request is for the signed-in user alone.
                _employeeIds = _navParamsService.SelectedEmployeesId ?? new List<int> { Settings.UserId };
                _fromSelectUsers = _navParamsService.TimeOffCodes != null;
                // Codes handed over by the user-choice screen are used as they are; otherwise they
                // are fetched for the employees, and a missing list becomes empty.
                TimeOffCodes = _navParamsService.TimeOffCodes ?? (await _apiClient.GetTimeOffCodesAsync(_employeeIds, true)).TimeOffCodes ?? new List<TimeOffCode>();
                AddDay();
            }
            if (FirmModel?.FirmResponse?.IsPayroll == true)
                Payrolls = (await _apiClient.GetTimeOffPayrollsAsync(_employeeIds)).TimeOffPayrolls ?? Payrolls;
            // Compared as text because the entry holds the payroll id as a string.
            SelectedPayroll = Payrolls.FirstOrDefault(x => x.PayrollId.ToString() == _entry?.PayrollId);
            var employees = _dataService.GetActiveEmployees();
            // An employee who is not among the active ones is shown by id.
            EmployeeNames = string.Join(", ", _employeeIds.Select(id => employees.FirstOrDefault(x => x.EmployeeId == id)?.FullName ?? id.ToString()));
            Refresh();
        }

        private void AddRow(DateTime date, int hour, int minute, int timeOffId = 0)
        {
            // Each row gets the days off so it can flag a date that falls on one of them; Validate
            // reads that flag.
            Items.Add(new TimeOffDetailModel { Date = date, Hour = hour, Minute = minute, TimeOffId = timeOffId, IsAllowEdit = IsAllowEdit, DaysOfWeekOffList = _daysOff });
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(IsVisibleRemoveButton));
        }

        /// <summary>Adds the working day after the last row, with a full day's hours.</summary>
        public void AddDay()
        {
            // With Saturday and Sunday off, a last row on a Friday yields the following Monday.
            var date = Items.Count == 0 ? DateTime.Today : Items.Last().Date.AddDays(1);
            while (_daysOff.Contains(date.DayOfWeek))
                date = date.AddDays(1);
            AddRow(date, _hoursPerDay, 0);
        }

        public void OnRemoveBtnClick(TimeOffDetailModel row)
        {
            // The last remaining row is never removed, since IsVisibleRemoveButton needs more than
            // one row.
            if (row != null && IsVisibleRemoveButton)
                Items.Remove(row);
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(IsVisibleRemoveButton));
        }

        /// <summary>Why the request cannot be saved as it stands, or null.</summary>
        public string Validate()
        {
            // Rules are checked in order: permission, code, day off, then time; the first one that
            // fails gives the message.
            if (!IsAllowEdit)
                return "This time off entry can no longer be changed.";
            if (SelectedTimeOffCode == null)
                return "Time Off Code " + ChangePassword_IsRequired;
            var dayOff = Items.FirstOrDefault(x => x.IsVisibleErrorTimeOffDateTimeLabel);
            if (dayOff != null)
                return dayOff.DayOfWeekErrorText;
            // A row of 0h 0m fails this check.
            return Items.Any(x => x.Hour * 60 + x.Minute <= 0) ? TimeEntry_TotalTimeMustGreaterNull : null;
        }

        /// <summary>Saves one entry per employee and day; the saved entries are kept and the screen closes.</summary>
        public async Task SaveAsync()
        {
            var error = Validate();
            if (error != null)
            {
                ShowMessagePopupAsync(error);
                return;
            }
            // Two employees and three rows give six entries; each one keeps its row's TimeOffId,
            // so a saved entry is updated while new rows carry 0.
            var entries = _employeeIds.SelectMany(employeeId => Items.Select(row => new TimeOffEntry
            {
                TimeOffId = row.TimeOffId,
                EmployeeId = employeeId,
                TimeOffCodeId = SelectedTimeOffCode.TimeOffCodeId,
                TimeOffDateEpoc = Helpers.DateTimeHelper.DateTimeToUnixTimestamp(row.Date.Date),
                TotalHour = row.Hour,
                TotalMinute = row.Minute,
                Note = Note,
                PayrollId = SelectedPayroll?.PayrollId.ToString(),
                TimeOffStatusId = _entry?.TimeOffStatusId ?? EntryStatus.Pending,
            })).ToList();
            CheckConnection();
            // Without a connection the save stops here, and the rows and inputs are kept.
            if (!HasInternetConnection)
                return;
            ShowBusy(Common_Saving);
            var response = await _apiClient.SaveTimeOffEntriesAsync(new API.Requests.SaveTimeOffEntriesRequest { TimeOffEntries = entries });
            HideBusy();
            // A success reply without entries is treated as a failure too.
            if (!response.Success || response.TimeOffEntries == null)
            {
                ShowMessagePopupAsync(response.MessageError ?? response.ErrorMessage);
                return;
            }
            _dataService.SaveTimeOffEntries(response.TimeOffEntries);
            // Cleared so that a later request does not pick up this one's employees and codes.
            _navParamsService.SelectedEmployeesId = null;
            _navParamsService.TimeOffCodes = null;
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            ShowToastMessage(Common_SuccessfullyUpdated, API.ToastStatus.Success);
            // Back to the list, past the choice of users the request started with.
            if (_fromSelectUsers && _navigationService is CustomCaliburn.TimeTrackerNavigationPageAdapter adapter)
                adapter.RemovePrevPage();
            await _navigationService.GoBackAsync(true);
        }
    }
}
