using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TimeTracker.API;
using TimeTracker.Models.TimeOff;

namespace TimeTracker.Services
{
    /// <summary>
    /// The cache of the entry screens: time entries (breaks too) and time-off entries loaded from the
    /// service, the entries a screen saves, and the lists their pickers offer.
    /// </summary>
    public partial class DataService
    {
        /// <summary>
        /// Loads every time entry (and, where the firm has time off, every time-off entry) from the
        /// service into the cache; entries saved offline stay. Null on success, else the message.
        /// </summary>
        public async Task<string> LoadEntriesAsync()
        {
            var timeEntries = new List<TimeEntry>();
            for (var page = 1; ; page++)
            {
                var response = await _apiClient.GetTimeEntriesAsync(page, 1000, true);
                if (!response.Success || response.TimeEntries == null)
                    return response.MessageError ?? response.ErrorMessage;
                timeEntries.AddRange(response.TimeEntries);
                if (response.TimeEntries.Count == 0 || timeEntries.Count >= response.TotalRecordCount)
                    break;
            }

            var timeOffEntries = new List<TimeOffEntry>();
            for (var page = 1; Settings.FirmModel?.FirmResponse?.IsTimeOffEnabled == true; page++)
            {
                var response = await _apiClient.GetTimeOffEntriesAsync(page, 1000, true);
                if (!response.Success || response.TimeOffEntries == null)
                    return response.MessageError ?? response.ErrorMessage;
                timeOffEntries.AddRange(response.TimeOffEntries);
                if (response.TimeOffEntries.Count == 0 || timeOffEntries.Count >= response.TotalRecordCount)
                    break;
            }

            lock (_collisionLock)
            {
                _db.RunInTransaction(() =>
                {
                    _db.Table<TimeEntry>().Delete(x => !x.IsOffline);
                    _db.InsertAll(timeEntries.GroupBy(x => x.TimeEntryId).Select(x => x.First()), false);
                    _db.DeleteAll<TimeOffEntry>();
                    _db.InsertAll(timeOffEntries, false);
                });
            }
            return null;
        }

        /// <summary>
        /// Loads every expense entry from the service into the cache; entries saved offline stay.
        /// Null on success, else the message.
        /// </summary>
        public async Task<string> LoadExpensesAsync()
        {
            var expenses = new List<ExpenseEntry>();
            for (var page = 1; ; page++)
            {
                var response = await _apiClient.GetExpensesAsync(page, 1000, true);
                if (!response.Success || response.ExpenseEntries == null)
                    return response.MessageError ?? response.ErrorMessage;
                expenses.AddRange(response.ExpenseEntries);
                if (response.ExpenseEntries.Count == 0 || expenses.Count >= response.TotalRecordCount)
                    break;
            }

            lock (_collisionLock)
            {
                _db.RunInTransaction(() =>
                {
                    _db.Table<ExpenseEntry>().Delete(x => !x.IsOffline);
                    _db.InsertAll(expenses.GroupBy(x => x.ExpenseId).Select(x => x.First()), false);
                });
            }
            return null;
        }

        /// <summary>
        /// Sends a time entry (or break) to the service and keeps the saved entry; offline it is kept
        /// on the device (IsOffline) for the next sync. Null when kept, else the service's message.
        /// </summary>
        public async Task<string> SendTimeEntryAsync(TimeEntry entry)
        {
            if (entry.TimeEntryId == 0)
                entry.ReferenceId = (int)(System.DateTime.UtcNow.Ticks % int.MaxValue);
            if (!Helpers.ConnectivityHelper.HasConnection())
            {
                entry.IsOffline = true;
                if (entry.TimeEntryId == 0)
                    entry.TimeEntryId = -entry.ReferenceId;
                SaveTimeEntry(entry);
                return null;
            }
            var response = await _apiClient.AddTimeEntriesAsync(entry);
            var answer = response.TimeEntries?.FirstOrDefault();
            if (!response.Success || answer == null || answer.ErrorId != 0)
                return answer?.ErrorMessage ?? response.MessageError ?? Res.Res.TimeEntry_ErrorAddingTimeresponse;
            entry.TimeEntryId = answer.TimeEntryId;
            entry.TimeEntryStatusId = answer.TimeEntryStatusId;
            SaveTimeEntry(entry);
            return null;
        }

        public TimeEntry GetTimeEntryById(int timeEntryId)
        {
            lock (_collisionLock)
                return _db.Table<TimeEntry>().FirstOrDefault(x => x.TimeEntryId == timeEntryId);
        }

        public void SaveTimeEntry(TimeEntry timeEntry)
        {
            lock (_collisionLock)
                _db.InsertOrReplace(timeEntry);
        }

        /// <summary>The time-off entries with the names of their codes.</summary>
        public List<TimeOffEntry> GetTimeOffEntries()
        {
            var codes = GetTimeOffCodes();
            lock (_collisionLock)
            {
                var entries = _db.Table<TimeOffEntry>().ToList();
                foreach (var entry in entries)
                    entry.TimeOffCodeName = codes.FirstOrDefault(x => x.TimeOffCodeId == entry.TimeOffCodeId)?.TimeOffCodeName;
                return entries;
            }
        }

        public void SaveTimeOffEntries(IEnumerable<TimeOffEntry> timeOffEntries)
        {
            lock (_collisionLock)
                foreach (var entry in timeOffEntries)
                    _db.InsertOrReplace(entry);
        }

        public List<TimeOffCode> GetTimeOffCodes()
        {
            lock (_collisionLock)
                return _db.Table<TimeOffCode>().ToList();
        }

        public List<Activity> GetActiveActivities()
        {
            lock (_collisionLock)
                return _db.Table<Activity>().Where(x => x.IsActive).ToList();
        }

        public List<TaskCode> GetTaskCodes()
        {
            lock (_collisionLock)
                return _db.Table<TaskCode>().ToList();
        }

        public List<Payroll> GetPayrolls()
        {
            lock (_collisionLock)
                return _db.Table<Payroll>().ToList();
        }

        public List<BreakRuleSettings> GetBreakRules()
        {
            lock (_collisionLock)
                return _db.Table<BreakRuleSettings>().ToList();
        }
    }
}
