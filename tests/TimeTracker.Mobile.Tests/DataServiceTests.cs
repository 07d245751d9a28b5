using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using TimeTracker.API;
using TimeTracker.API.Responses;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Models.CachedData;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    [Collection("Service")]
    public class DataServiceTests
    {
        private readonly ServiceFixture _service;

        public DataServiceTests(ServiceFixture service)
        {
            _service = service;
            // Settings are shared between tests, so each constructor run sets them again. The firm
            // id here matches the "7/" prefix of the routes and the FirmModel's firm.
            Settings.FirmId = "7";
            Settings.UserId = 5;
            Settings.LastSyncDate = 0;
            Settings.FirmModel = new FirmModelResponse { Firm = new Firm { FirmId = 7, EmployeeId = 3 }, FirmResponse = new FirmResponse() };
            App.EnableMultiTimers = false;

            // The same ProductId is answered twice; the full sync test expects a single Product
            // row afterwards.
            Answer("products", "\"Products\":[{\"ProductId\":1},{\"ProductId\":1}]");
            Answer("7/employees", "\"ServerTime\":1700000000,\"Employees\":[{\"EmployeeId\":3,\"FullName\":\"Ann Lee\",\"IsActive\":true}]");
            Answer("7/activities", "\"Activities\":[{\"ActivityId\":2,\"IsActive\":true}]");
            Answer("7/payrolls", "\"Payrolls\":[]");
            Answer("7/classes", "\"Classes\":[]");
            Answer("7/TaskIntacct", "\"Tasks\":[{\"TaskIntacctId\":\"T1\"}]");
            Answer("7/ClassIntacct", "\"Classes\":[]");
            Answer("7/DepartmentIntacct", "\"Departments\":[]");
            Answer("7/LocationIntacct", "\"Locations\":[]");
            Answer("7/locations", "\"Locations\":[]");
            Answer("7/taskcodes", "\"TaskCodes\":[]");
            Answer("7/litigationcodes", "\"LitigationCodes\":[]");
            Answer("7/expensetypes", "\"ExpenseTypes\":[]");
            Answer("7/invoices", "\"Invoices\":[{\"InvoiceId\":4,\"ClientId\":10,\"IsActive\":true}]");
            Answer("clockInOut/GetBreakRulesSetting/7/5", "\"BreakRulesSettings\":[]");
            // A locked day given at midnight; the test checks that it locks the whole day.
            Answer("7/locks", "\"LockedDays\":[{\"Value\":\"2026-12-01T00:00:00\"}]");
            Answer("7/schedulecolors", "\"ScheduleColors\":[]");
            Answer("7/ActivityGroups", "\"ActivityGroups\":[{\"ActivityGroupId\":1,\"Activities\":[{\"ActivityId\":2,\"IsActive\":true}]}]");
            // Two pages of clients: 2 + 1 of 3.
            _service.Routes["7/clients"] = r => (200, r.QueryString["page"] == "1"
                ? "{\"Success\":true,\"ServerTime\":1800000000,\"TotalRecordCount\":3,\"Clients\":[{\"ClientId\":10,\"ClientName\":\"Acme\",\"IsActive\":true},{\"ClientId\":10,\"ProjectId\":11,\"ClientName\":\"Acme\",\"ProjectName\":\"Web\",\"IsActive\":true}]}"
                : "{\"Success\":true,\"ServerTime\":1800000000,\"TotalRecordCount\":3,\"Clients\":[{\"ClientId\":12,\"ClientName\":\"Bolt\",\"IsActive\":false}]}");
        }

        /// <summary>
        /// Wraps the fields in a successful JSON object. Assigning the same path again replaces its
        /// answer, which tests use to change answers between syncs.
        /// </summary>
        private void Answer(string path, string fields) => _service.Routes[path] = r => (200, "{\"Success\":true," + fields + "}");

        [Fact]
        public async Task Full_sync_fills_the_cache_and_converts_entries_cached_by_older_versions()
        {
            var dataService = _service.NewDataService(out var path);
            using (var db = new SQLiteConnection(path))
            {
                // Rows in the older cache tables, including an unsent offline entry, for the full
                // sync to convert.
                db.Insert(new OldUser { UserId = 5 });
                db.Insert(new CachedTimeEntry { UserId = 5, ReferenceId = 9, ClientId = 10, Description = "unsent", IsOffline = true });
            }

            Assert.Null(await dataService.FullDataSync());

            Assert.Equal("Ann Lee", dataService.GetActiveEmployees().Single().FullName);
            // One client row alone and one joined with its project by " : ". The inactive client
            // of the second page is left out.
            Assert.Equal(new[] { "Acme", "Acme : Web" }, dataService.GetActiveClientProjects().Select(c => c.Name));
            // Taken from the employees answer's ServerTime, not from the clients' larger one.
            Assert.Equal(1700000000, Settings.LastSyncDate);
            // The lock covers the whole day: a time on the locked date is locked, while the next
            // date is not.
            Assert.True(LockedDaysHelper.IsDayLocked(new DateTime(2026, 12, 1, 15, 0, 0)));
            Assert.False(LockedDaysHelper.IsDayLocked(new DateTime(2026, 12, 2)));
            using (var db = new SQLiteConnection(path))
            {
                // The duplicated product id ends up as one row.
                Assert.Equal(1, db.Table<Product>().Count());
                var converted = db.Table<TimeEntry>().Single();
                // The old offline entry is moved into TimeEntry with its description, reference id
                // and offline flag kept, and both old tables are emptied.
                Assert.Equal(("unsent", 9, true), (converted.Description, converted.ReferenceId, converted.IsOffline));
                Assert.Equal(0, db.Table<OldUser>().Count());
                Assert.Equal(0, db.Table<CachedTimeEntry>().Count());
            }
        }

        [Fact]
        public async Task A_failed_step_rolls_the_whole_sync_back()
        {
            var dataService = _service.NewDataService(out _);
            Assert.Null(await dataService.FullDataSync());

            // After a first full sync succeeds, the classes step is made to fail, and the second
            // sync returns that step's MessageError.
            _service.Routes["7/classes"] = r => (200, "{\"Success\":false,\"MessageError\":\"Classes failed\"}");
            Assert.Equal("Classes failed", await dataService.FullDataSync());

            // Employees from the first sync are still cached, so the failed run left the earlier
            // data in place.
            Assert.Single(dataService.GetActiveEmployees());
            // A full sync started while another is running returns the empty string rather than
            // null or an error.
            Assert.Equal("", await AlreadyRunning(dataService));
        }

        [Fact]
        public async Task Incremental_sync_sends_offline_entries_and_takes_the_servers()
        {
            var dataService = _service.NewDataService(out var path);
            Assert.Null(await dataService.FullDataSync());
            // Incremental sync is refused with this message until the initial sync is flagged as
            // complete.
            Settings.IsInitialSyncCompleted = false;
            Assert.Equal("Please wait while all data is loaded", await dataService.SyncAsync());

            Settings.IsInitialSyncCompleted = true;
            using (var db = new SQLiteConnection(path))
                db.Insert(new TimeEntry { TimeEntryId = -1, ReferenceId = 9, IsOffline = true, Description = "offline" });
            // The POST answer maps reference id 9 to server id 100, and the GET answer adds entry
            // 101 from the server.
            _service.Routes["7/timeentries"] = r => (200, r.HttpMethod == "POST"
                ? "{\"Success\":true,\"TimeEntries\":[{\"ErrorId\":0,\"ReferenceId\":9,\"TimeEntryId\":100}]}"
                : "{\"Success\":true,\"TotalRecordCount\":1,\"TimeEntries\":[{\"TimeEntryId\":101,\"Description\":\"from server\"}]}");
            Answer("7/expenses", "\"TotalRecordCount\":0,\"ExpenseEntries\":[]");
            Answer("firm/7", "\"TimerRoundingHours\":0,\"TimerRoundingMinutes\":15");
            Answer("user", "\"Firms\":[{\"FirmId\":7,\"EmployeeId\":3}]");

            Assert.Null(await dataService.SyncAsync());

            using (var db = new SQLiteConnection(path))
            {
                // The offline row has become entry 100 with its offline flag cleared, next to the
                // server's entry 101.
                Assert.Equal(new[] { (100, false), (101, false) },
                    db.Table<TimeEntry>().OrderBy(t => t.TimeEntryId).ToList().Select(t => (t.TimeEntryId, t.IsOffline)));
            }
            // Equals the ServerTime carried by the clients answer.
            Assert.Equal(1800000000, Settings.LastSyncDate);
            // The rounding minutes come from the firm/7 answer, read during the incremental sync.
            Assert.Equal(15, Settings.FirmTimerRoundingMinutes);
            // Requests records the method and path of each call, which proves the offline entry
            // was posted.
            Assert.Contains("POST 7/timeentries", _service.Requests);
        }

        [Fact]
        public async Task A_time_off_entry_synced_again_replaces_the_cached_one()
        {
            var dataService = _service.NewDataService(out var path);
            Assert.Null(await dataService.FullDataSync());
            Settings.IsInitialSyncCompleted = true;
            // Time off is enabled in the firm model, so the sync also fetches time-off codes and
            // entries.
            Settings.FirmModel = new FirmModelResponse { Firm = new Firm { FirmId = 7, EmployeeId = 3 }, FirmResponse = new FirmResponse { IsTimeOffEnabled = true } };
            Answer("7/timeentries", "\"TotalRecordCount\":0,\"TimeEntries\":[]");
            Answer("7/expenses", "\"TotalRecordCount\":0,\"ExpenseEntries\":[]");
            Answer("firm/7", "\"IsTimeOffEnabled\":true");
            Answer("user", "\"Firms\":[{\"FirmId\":7,\"EmployeeId\":3}]");
            Answer("PTO/7/timeoffCodes", "\"TimeOffCodes\":[{\"TimeOffCodeId\":1,\"TimeOffCodeName\":\"Vacation\"}]");
            var note = "first";
            // The lambda reads note each time it is called, so the second sync receives the
            // changed note.
            _service.Routes["PTO/7/timeoffentries"] = r => (200, "{\"Success\":true,\"TotalRecordCount\":1,\"TimeOffEntries\":[{\"TimeOffId\":50,\"Note\":\"" + note + "\"}]}");

            Assert.Null(await dataService.SyncAsync());
            note = "second";
            Assert.Null(await dataService.SyncAsync());

            // The second sync replaced the cached entry 50 instead of adding another row, leaving
            // one row with the new note.
            Assert.Equal("second", dataService.GetTimeOffEntryById(50).Note);
            using (var db = new SQLiteConnection(path))
                Assert.Equal(1, db.Table<TimeTracker.Models.TimeOff.TimeOffEntry>().Count());
        }

        /// <summary>
        /// The first sync is started and not awaited, then a second is awaited, so the second's
        /// result shows how a sync called during another one answers; the first is awaited
        /// afterwards so it does not outlive the test.
        /// </summary>
        private static async Task<string> AlreadyRunning(TimeTracker.Services.DataService dataService)
        {
            var first = dataService.FullDataSync();
            var second = await dataService.FullDataSync();
            await first;
            return second;
        }
    }
}
