/*
 * The DataService opens one SQLite database file, by default under the user's local application
 * data folder, and creates a table for each cached model type. It then answers the screens' reads
 * from that file. Every database call takes _collisionLock, so the one connection is used by one
 * thread at a time. Client and project rows are also held in memory in _clientProjectsCache. That
 * list is filled on the first read and dropped by CleanCache or CleanClientProjectsCache. Running
 * timers are downloaded through the ApiClient and replace the cached ones in a single transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SQLite;
using TimeTracker.API;
using TimeTracker.Models;
using TimeTracker.Models.ActivityGroups;
using TimeTracker.Models.CachedData;
using TimeTracker.Models.Intacct;
using TimeTracker.Models.TimeOff;

namespace TimeTracker.Services
{
    /// <summary>
    /// The local cache: one SQLite connection shared by every thread under _collisionLock, the
    /// ApiClient the syncs download with, the sync progress dialog, and the queries the screens
    /// read the cache with.
    /// </summary>
    public partial class DataService
    {
        /// <summary>
        /// This one connection is shared by all parts of DataService, and each use is wrapped in a
        /// lock on _collisionLock.
        /// </summary>
        private readonly SQLiteConnection _db;
        private readonly object _collisionLock = new object();
        private readonly ApiClient _apiClient;
        /// <summary>
        /// Null means not loaded yet; GetClientProjects then fills it from the ClientProject table.
        /// </summary>
        private List<ClientProject> _clientProjectsCache;

        /// <summary>
        /// The default database path is &lt;LocalApplicationData&gt;/TimeTracker/timetracker.db3.
        /// </summary>
        public DataService(ApiClient apiClient)
            : this(apiClient, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TimeTracker", "timetracker.db3"))
        {
        }

        public DataService(ApiClient apiClient, string databasePath)
        {
            _apiClient = apiClient;
            // This creates the folder so SQLiteConnection can create the file in it; if the folder
            // already exists, nothing changes.
            Directory.CreateDirectory(Path.GetDirectoryName(databasePath));
            _db = new SQLiteConnection(databasePath);
            // CreateTable only creates tables that do not exist yet, so reopening an existing
            // database keeps its rows.
            lock (_collisionLock)
            {
                _db.CreateTable<Product>();
                _db.CreateTable<Employee>();
                _db.CreateTable<ActivityGroup>();
                _db.CreateTable<ActivityInfoModel>();
                _db.CreateTable<ClientProject>();
                _db.CreateTable<Activity>();
                _db.CreateTable<TimeEntry>();
                _db.CreateTable<Payroll>();
                _db.CreateTable<Class>();
                _db.CreateTable<Location>();
                _db.CreateTable<TaskCode>();
                _db.CreateTable<LitigationCode>();
                _db.CreateTable<ExpenseEntry>();
                _db.CreateTable<ExpenseType>();
                _db.CreateTable<Invoice>();
                _db.CreateTable<BreakRuleSettings>();
                _db.CreateTable<LockedDay>();
                _db.CreateTable<ScheduleColorModel>();
                _db.CreateTable<BreakEntry>();
                _db.CreateTable<TimeOffCode>();
                _db.CreateTable<TimeOffEntry>();
                _db.CreateTable<IntacctTaskModel>();
                _db.CreateTable<IntacctClassModel>();
                _db.CreateTable<IntacctLocationModel>();
                _db.CreateTable<IntacctDepartmentModel>();
                _db.CreateTable<ExTimerEntry>();
                _db.CreateTable<OldUser>();
                _db.CreateTable<CachedTimeEntry>();
            }
        }

        /// <summary>True while FullDataSync or SyncAsync runs.</summary>
        public bool IsSyncProcess { get; private set; }

        private IProgressDialog GetProgress()
        {
            // The dialog carries the localized loading text; SetProgress then updates its title
            // and percentage step by step.
            return UserDialogs.Instance.Progress(Res.Res.Common_Loading);
        }

        /// <summary>Shows the step and its percentage; does nothing without a dialog.</summary>
        private static void SetProgress(IProgressDialog progress, string title, int percent)
        {
            if (progress == null)
                return;
            progress.Title = title;
            progress.PercentComplete = percent;
        }

        /// <summary>The share count/total of a band of percent points, e.g. 10000 of 20000 in 18 points gives 9.</summary>
        private static int GetPercentOfTheNumber(int count, int total, int band)
        {
            // Integer division truncates: 1 of 4 in 18 points gives 18/4 = 4, and 3 of 3 gives 18.
            // A total of 0 returns the whole band instead of dividing by zero.
            return total == 0 ? band : count * band / total;
        }

        /// <summary>Drops the lists kept in memory, so the next reads come from the database.</summary>
        public void CleanCache()
        {
            // The client/project list is the only in-memory list in this part, so clearing it is
            // all CleanCache does.
            CleanClientProjectsCache();
        }

        public void CleanClientProjectsCache()
        {
            _clientProjectsCache = null;
        }

        /// <summary>Replaces the cached running timers with the server's.</summary>
        private async Task LoadExTimeEntriesAsync()
        {
            var timers = await _apiClient.GetTimersAsync();
            // On a failed call or a null list, the timers already cached stay unchanged.
            if (!timers.Success || timers.Timers == null)
                return;
            lock (_collisionLock)
            {
                // Delete and insert run in one transaction, so if InsertAll throws, the rollback
                // keeps the old timers.
                _db.RunInTransaction(() =>
                {
                    _db.DeleteAll<ExTimerEntry>();
                    // false stops InsertAll from opening its own transaction, since it already
                    // runs inside one.
                    _db.InsertAll(timers.Timers, false);
                });
            }
        }

        public List<LockedDay> GetLockedDays()
        {
            lock (_collisionLock)
                return _db.Table<LockedDay>().ToList();
        }

        public TimeOffEntry GetTimeOffEntryById(int timeOffId)
        {
            lock (_collisionLock)
                return _db.Table<TimeOffEntry>().FirstOrDefault(x => x.TimeOffId == timeOffId);
        }

        /// <summary>The client row (projectId null or 0) or the project row; inactive ones only when includeInactive.</summary>
        public ClientProject GetClientProjectById(int clientId, int? projectId, bool includeInactive = false)
        {
            // Null and 0 both select the client row itself rather than one of its projects.
            var project = projectId ?? 0;
            // Example: clientId 5 with projectId null matches the row with ClientId 5 and
            // ProjectId null or 0. The search runs on the cached list, so no lock is taken here.
            return GetClientProjects().FirstOrDefault(x => x.ClientId == clientId && (x.ProjectId ?? 0) == project && (includeInactive || x.IsActive));
        }

        public List<ClientProject> GetActiveClientProjects()
        {
            return GetClientProjects().Where(x => x.IsActive).ToList();
        }

        /// <summary>What an invoice is made for: the clients, and the projects billed on their own (MLA).</summary>
        public List<ClientProject> GetActiveClientProjectsForInvoices()
        {
            // The result keeps rows without a project, plus projects flagged IsMLA.
            return GetActiveClientProjects().Where(x => (x.ProjectId ?? 0) == 0 || x.IsMLA).ToList();
        }

        public void AddClientProject(ClientProject clientProject)
        {
            // The insert goes straight to the table; a _clientProjectsCache that is already loaded
            // does not contain the new row until it is cleared.
            lock (_collisionLock)
                _db.Insert(clientProject);
        }

        public List<TimeEntry> GetActiveTimeEntries()
        {
            lock (_collisionLock)
                return _db.Table<TimeEntry>().Where(x => x.IsActive).ToList();
        }

        public List<ExpenseEntry> GetExpenses()
        {
            lock (_collisionLock)
                return _db.Table<ExpenseEntry>().Where(x => x.IsActive).ToList();
        }

        public List<ExpenseType> GetExpenseTypes()
        {
            lock (_collisionLock)
                return _db.Table<ExpenseType>().Where(x => x.IsActive).ToList();
        }

        public List<Invoice> GetActiveInvoices()
        {
            lock (_collisionLock)
                return _db.Table<Invoice>().Where(x => x.IsActive).ToList();
        }

        public Invoice GetInvoiceById(int invoiceId)
        {
            lock (_collisionLock)
                return _db.Table<Invoice>().FirstOrDefault(x => x.InvoiceId == invoiceId);
        }

        public List<Employee> GetActiveEmployees()
        {
            lock (_collisionLock)
                return _db.Table<Employee>().Where(x => x.IsActive).ToList();
        }

        public Employee GetEmployeeById(int employeeId)
        {
            lock (_collisionLock)
                return _db.Table<Employee>().FirstOrDefault(x => x.EmployeeId == employeeId);
        }

        private List<ClientProject> GetClientProjects()
        {
            // Reading the field once into a local means that a CleanClientProjectsCache call from
            // another thread between the check and the return cannot make this method return null.
            var cache = _clientProjectsCache;
            if (cache == null)
            {
                // Only the table read is locked. Two threads can both load the list, and the later
                // assignment replaces the earlier one; both are complete copies.
                lock (_collisionLock)
                    cache = _db.Table<ClientProject>().ToList();
                _clientProjectsCache = cache;
            }
            return cache;
        }
    }
}
