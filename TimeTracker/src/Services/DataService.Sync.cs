/*
 * Pulls reference data and entries from the server into the local SQLite database in one
 * transaction, after first pushing locally made offline time and expense entries up to the server.
 * SyncAsync runs a fixed sequence of stages. Each stage fetches one list through _apiClient,
 * writes it under _collisionLock and advances the progress dialog. A failed fetch rolls the
 * transaction back and returns the server's error text. After the commit, firm and user details
 * refresh Settings, LastSyncDate takes the server time from the client-project pages, and a
 * DataSyncedMessage is published, while the IsSyncProcess flag turns away a second call that
 * arrives during a sync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Acr.UserDialogs;
using SQLite;
using TimeTracker.API;
using TimeTracker.API.Intacct;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Models.ActivityGroups;
using TimeTracker.Models.Intacct;
using TimeTracker.Models.TimeOff;

namespace TimeTracker.Services
{
    public partial class DataService
    {
        /// <summary>
        /// Returns null when every stage succeeds and an empty string when a sync is already
        /// running. Before the initial sync has completed it returns a waiting notice. Otherwise it
        /// returns the error message of the first stage that failed, or the text of any exception
        /// thrown.
        /// </summary>
        public async Task<string> SyncAsync()
        {
            // Only the initial-sync notice, the success path and the catch block assign this
            // before the final return; every stage failure returns its own message directly
            // instead.
            string result;

            // This check sits outside the try, so a rejected call returns at once without running
            // the finally block and leaves the running sync's flag and dialog untouched.
            if (IsSyncProcess)
            {
                return "";
            }

            // Stays null on the initial-sync branch, which is why the finally block disposes it
            // with a null-conditional call.
            IProgressDialog progress = null;
            try
            {
                // Before the initial sync has completed, nothing is fetched, no dialog is created
                // and the flag is not raised, though the finally block still runs.
                if (!Settings.IsInitialSyncCompleted)
                {
                    result = "Please wait while all data is loaded";
                }
                else
                {
                    // The flag is raised only here. Every return inside the try, successful or
                    // not, passes through finally, which lowers it again.
                    progress = GetProgress();
                    IsSyncProcess = true;
                    long serverTime = 0;
                    // Every database call in this method is wrapped in _collisionLock so that
                    // other users of the shared connection cannot interleave statements. A C# lock
                    // cannot span an await, so the lock is taken again around each write rather
                    // than held across the network calls.
                    lock (_collisionLock)
                    {
                        _db.BeginTransaction();
                    }

                    // The number passed to SetProgress is the dialog's percentage at the start of
                    // the stage; the stages climb from 1 here to 96 for timers in the finally
                    // block.
                    SetProgress(progress, "Loading Products", 1);
                    var productsResult = await _apiClient.GetProductsAsync();
                    if (productsResult.Success && productsResult.Products != null)
                    {
                        lock (_collisionLock)
                        {
                            // GroupBy on ProductId followed by First keeps one product per id in
                            // server order. If the list holds two products with ProductId 5, only
                            // the first is written. InsertOrReplace then overwrites a stored row
                            // with the same key instead of failing on it.
                            foreach (Product product in productsResult.Products.GroupBy(x=> x.ProductId).Select(x=>x.First()))
                            {
                                _db.InsertOrReplace(product);
                            }
                        }
                    }
                    else
                    {
                        // A failed response, or one with a null list, undoes everything written
                        // since BeginTransaction, including the earlier stages, and returns the
                        // error text. This pattern repeats for each later fetch. The return still
                        // runs the finally block, which clears IsSyncProcess and closes the
                        // dialog.
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }
                        return productsResult.MessageError;
                    }

                    SetProgress(progress, "Loading Employees", 4);
                    var employeesResult = await _apiClient.GetEmployeesAsync();
                    if (employeesResult.Success && employeesResult.Employees != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (Employee employee in employeesResult.Employees.GroupBy(x => x.EmployeeId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(employee);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return employeesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Activities", 8);
                    var activitiesResult = await _apiClient.GetActivitiesAsync();
                    if (activitiesResult.Success && activitiesResult.Activities != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (var activity in activitiesResult.Activities.GroupBy(x => x.ActivityId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(activity);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return activitiesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Payrolls", 11);
                    var payrollsResult = await _apiClient.GetPayrollsAsync();
                    if (payrollsResult.Success && payrollsResult.Payrolls != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (Payroll payroll in payrollsResult.Payrolls.GroupBy(x => x.PayrollId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(payroll);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return payrollsResult.MessageError;
                    }

                    SetProgress(progress, "Loading Classes", 14);
                    var clssesResult = await _apiClient.GetClassesAsync();
                    if (clssesResult.Success && clssesResult.Classes != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (TimeTracker.API.Class _class in clssesResult.Classes.GroupBy(x => x.ClassId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(_class);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return clssesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Intacct Tasks", 15);
                    GetIntacctTasksResponse tasksResult = await _apiClient.GetIntacctTasksAsync();
                    if (tasksResult.Success && tasksResult.Tasks != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (var task in tasksResult.Tasks.GroupBy(x => x.TaskIntacctId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(task);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return tasksResult.MessageError;
                    }

                    SetProgress(progress, "Loading Intacct Classes", 16);
                    GetIntacctClassesResponse classesResult = await _apiClient.GetIntacctClassesAsync();
                    if (classesResult.Success && classesResult.Classes != null)
                    {
                        lock (_collisionLock)
                        {
                            // Unlike the earlier lists, Intacct classes, departments and locations
                            // are written as received with no grouping; each row goes straight to
                            // InsertOrReplace in list order.
                            foreach (var _class in classesResult.Classes)
                            {
                                _db.InsertOrReplace(_class);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return classesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Intacct Departments", 17);
                    var departmentsResult = await _apiClient.GetIntacctDepartmentsAsync();
                    if (departmentsResult.Success && departmentsResult.Departments != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (var department in departmentsResult.Departments)
                            {
                                _db.InsertOrReplace(department);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return departmentsResult.MessageError;
                    }

                    // This stage shares the 17 percent mark with the departments stage, so the
                    // dialog does not move between these two fetches.
                    SetProgress(progress, "Loading Intacct Locations", 17);
                    var locationsResult = await _apiClient.GetIntacctLocationsAsync();
                    if (locationsResult.Success && locationsResult.Locations != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (var location in locationsResult.Locations)
                            {
                                _db.InsertOrReplace(location);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return locationsResult.MessageError;
                    }
                    // These locations come from GetLocationsAsync, a separate list from the
                    // Intacct locations above, and are deduplicated by LocationId before writing.
                    SetProgress(progress, "Loading Locations", 18);
                    var rpLocationsResult = await _apiClient.GetLocationsAsync();
                    if (rpLocationsResult.Success && rpLocationsResult.Locations != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (Location location in rpLocationsResult.Locations.GroupBy(x => x.LocationId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(location);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return rpLocationsResult.MessageError;
                    }

                    SetProgress(progress, "Loading Task Codes", 21);
                    var taskCodesResult = await _apiClient.GetTaskCodesAsync();
                    if (taskCodesResult.Success && taskCodesResult.TaskCodes != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (TaskCode code in taskCodesResult.TaskCodes.GroupBy(x => x.TaskCodeId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(code);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return taskCodesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Litigation Codes", 27);
                    var litigationCodesResult = await _apiClient.GetLitigationCodesAsync();
                    if (litigationCodesResult.Success && litigationCodesResult.LitigationCodes != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (LitigationCode code in litigationCodesResult.LitigationCodes.GroupBy(x=> x.LitigationCodeId).Select(x => x.First()))
                            {
                                _db.InsertOrReplace(code);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return litigationCodesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Expense Types", 31);
                    var expenseTypesResult = await _apiClient.GetExpenseTypesAsync();
                    if (expenseTypesResult.Success && expenseTypesResult.ExpenseTypes != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (ExpenseType expenseType in expenseTypesResult.ExpenseTypes.GroupBy(x => x.ExpenseTypeId).Select(x => x.First())) 
                            {
                                _db.InsertOrReplace(expenseType);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return expenseTypesResult.MessageError;
                    }

                    SetProgress(progress, "Loading Invoices", 35);
                    var invoicesResult = await _apiClient.GetInvoicesAsync();
                    if (invoicesResult.Success && invoicesResult.Invoices != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (Invoice invoice in invoicesResult.Invoices.GroupBy(x => x.InvoiceId).Select(x => x.First())) 
                            {
                                _db.InsertOrReplace(invoice);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return invoicesResult.MessageError;
                    }

                    SetProgress(progress, "Loading BreakRules Settings", 38);
                    // Tables loaded with InsertAll are emptied first, inside the open transaction,
                    // so their contents become exactly the server's list. If the fetch then fails,
                    // the rollback brings the deleted rows back.
                    _db.DeleteAll<BreakRuleSettings>();
                    var breakRulesSettingsResult = await _apiClient.GetBreakRulesSettingsAsync();

                    if (breakRulesSettingsResult.Success && breakRulesSettingsResult.BreakRulesSettings != null)
                    {
                        lock (_collisionLock)
                        {
                            _db.InsertAll(breakRulesSettingsResult.BreakRulesSettings);
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return breakRulesSettingsResult.MessageError;
                    }

                    SetProgress(progress, "Loading Locked Days", 41);
                    _db.DeleteAll<LockedDay>();

                    var lockSettingsResult = await _apiClient.GetLocksSettingsAsync();
                    if (lockSettingsResult.Success && lockSettingsResult.LockedDays != null)
                    {
                        lock (_collisionLock)
                        {
                            _db.InsertAll(lockSettingsResult.LockedDays);
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return lockSettingsResult.MessageError;
                    }

                    // Schedule colors are loaded for every build except BuildModel.TB; for that
                    // build the table is neither cleared nor refreshed.
                    if (App.Build!= BuildModel.TB)
                    {
                        SetProgress(progress, "Loading Schedule colors", 44);
                        _db.DeleteAll<ScheduleColorModel>();

                        var scheduleColorsResult = await _apiClient.GetScheduleColorsAsync();
                        if (scheduleColorsResult.Success && scheduleColorsResult.ScheduleColors != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(scheduleColorsResult.ScheduleColors);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return scheduleColorsResult.MessageError;
                        }
                    }

                    // Time-off codes and entries are synced only when the firm settings cached in
                    // Settings enable time off. Otherwise both tables keep whatever they held
                    // before.
                    if ((Settings.FirmModel.FirmResponse.IsTimeOffEnabled))
                            {
                            SetProgress(progress, "Loading Time Off Codes", 48);
                            _db.DeleteAll<TimeOffCode>();

                            // Called with an empty id list and true; whatever it returns replaces
                            // the whole TimeOffCode table.
                            var timeOffCodesResult = await _apiClient.GetTimeOffCodesAsync(new List<int>(), true);

                            if (timeOffCodesResult.Success && timeOffCodesResult.TimeOffCodes != null)
                            {
                                lock (_collisionLock)
                                {
                                    _db.InsertAll(timeOffCodesResult.TimeOffCodes);
                                }
                            }
                            else
                            {
                                lock (_collisionLock)
                                {
                                    _db.Rollback();
                                }

                                return timeOffCodesResult.MessageError;
                            }

                            SetProgress(progress, "Loading Time Off Entries", 52);
                            var loadTOEntries = true;
                            var pageNumber = 1;

                            List<TimeOffEntry> timeOffEntriesSource = new List<TimeOffEntry>();

                            // Pages of 1000 are requested until the accumulated count equals the
                            // server's TotalRecordCount. For example, 2500 records take pages 1, 2
                            // and 3, holding 1000, 1000 and 500. The loop ends when that count is
                            // reached, on an empty page or on a failed page.
                            while (loadTOEntries)
                            {
                                var timeOffEntriesResult = await _apiClient.GetTimeOffEntriesAsync(pageNumber, 1000, false);
                                if (timeOffEntriesResult.Success && timeOffEntriesResult.TimeOffEntries != null)
                                {
                                    timeOffEntriesSource.AddRange(timeOffEntriesResult.TimeOffEntries);

                                    // The empty-page test also ends the loop when the server's
                                    // TotalRecordCount is higher than the number of rows it
                                    // actually delivers, which would otherwise keep requesting
                                    // pages.
                                    if (!timeOffEntriesResult.TimeOffEntries.Any() || timeOffEntriesSource.Count >= timeOffEntriesResult.TotalRecordCount)
                                    {
                                        loadTOEntries = false;
                                    }
                                }
                                else
                                {
                                    lock (_collisionLock)
                                    {
                                        _db.Rollback();
                                    }

                                    return timeOffEntriesResult.MessageError;
                                }

                                pageNumber++;
                            }

                            // Time-off entries are merged rather than the table being cleared. A
                            // stored entry with the same TimeOffId is deleted and the server copy
                            // inserted, while local entries the server did not return are kept.
                            foreach (var timeoffentry in timeOffEntriesSource)
                            {
                                var oldTO = GetTimeOffEntryById(timeoffentry.TimeOffId);
                                if (oldTO != null)
                                {
                                    lock (_collisionLock)
                                    {
                                        _db.Delete(oldTO);
                                    }
                                }
                                lock (_collisionLock)
                                {
                                    _db.Insert(timeoffentry);
                                }
                            }

                            timeOffEntriesSource = null;
                        }

                    SetProgress(progress, "Loading Activity Groups", 60);
                    // The link rows and the groups are cleared together, so no ActivityInfoModel
                    // row is left pointing at a group that is no longer stored.
                    _db.DeleteAll<ActivityInfoModel>();
                    _db.DeleteAll<ActivityGroup>();
                    var activityGroupsResult = await _apiClient.GetActivityGroupsAsync(true);
                    if (activityGroupsResult.Success && activityGroupsResult.ActivityGroups != null)
                    {
                        lock (_collisionLock)
                        {
                            foreach (var activityGroup in activityGroupsResult.ActivityGroups)
                            {
                                // Each group's nested Activities list is flattened into
                                // ActivityInfoModel rows carrying the group's id. For example, a
                                // group 7 holding activities 3 and 9 gives rows (3, 7) and (9, 7),
                                // each keeping the activity's own IsActive value.
                                var acivityInfo = activityGroup.Activities.Select(a => new ActivityInfoModel
                                {
                                    ActivityId = a.ActivityId,
                                    IsActive = a.IsActive,
                                    ActivityGroupId = activityGroup.ActivityGroupId
                                }).ToList();
                                _db.Insert(activityGroup);
                                // The group row goes in before its link rows; both tables were
                                // emptied above, so these inserts start from no stored rows.
                                _db.InsertAll(acivityInfo, true);
                            }
                        }
                    }
                    else
                    {
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }
                        return activityGroupsResult.MessageError;
                    }

                    SetProgress(progress, "Loading Clients Projects", 61);
                    bool loadMoreClientsRecords = true;
                    int pnClients = 1;
                    List<ClientProject> clientsRecords = new List<ClientProject>();
                    // Client projects page the same way as time-off entries, 1000 per request,
                    // stopping at TotalRecordCount or on an empty page.
                    while (loadMoreClientsRecords)
                    {
                        var clientsRecordsResult = await _apiClient.GetClientsProjectsAsync(pnClients, 1000);
                        if (clientsRecordsResult.Success && clientsRecordsResult.Clients != null)
                        {
                            // serverTime is overwritten by each successful page, so the value
                            // saved as LastSyncDate comes from the last page fetched. A failed
                            // page returns before that value is ever stored.
                            serverTime = clientsRecordsResult.ServerTime;
                            clientsRecords.AddRange(clientsRecordsResult.Clients);
                            // The bar moves on from 60 toward the next fixed mark at 70. The step
                            // comes from GetPercentOfTheNumber, given the loaded count, the server
                            // total and a width of 9.
                            SetProgress(progress, progress.Title, 60 + GetPercentOfTheNumber(clientsRecords.Count, clientsRecordsResult.TotalRecordCount, 9));

                            if (!clientsRecordsResult.Clients.Any() || clientsRecords.Count >= clientsRecordsResult.TotalRecordCount)
                            {
                                loadMoreClientsRecords = false;
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return clientsRecordsResult.MessageError;
                        }


                        pnClients++;
                    }

                    // A stored client project is found by the pair ClientId and ProjectId,
                    // removed, and replaced by the server copy. Stored projects the server did not
                    // return are kept.
                    foreach (var clientProject in clientsRecords)
                    {
                        var oldClient = GetClientProjectById(clientProject.ClientId, clientProject.ProjectId, true);

                        if (oldClient != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.Delete(oldClient);
                            }
                        }

                        lock (_collisionLock)
                        {
                            _db.Insert(clientProject);
                        }
                    }

                    SetProgress(progress, "Working on time enties", 70);

                    // Offline time entries are pushed before time entries are pulled. An entry the
                    // server accepts and renumbers therefore comes back in the pull under its new
                    // TimeEntryId, where it is matched and replaced rather than stored twice.
                    var offlineTimeEntries = new List<TimeEntry>();
                    lock (_collisionLock)
                    {
                        offlineTimeEntries =
                            _db.Table<TimeEntry>().Where(x => x.IsOffline == true).ToList();
                    }

                    // With no offline rows, the server call is skipped entirely.
                    if (offlineTimeEntries.Count > 0)
                    {
                        var addedTimeEntiesResult =
                            await _apiClient.AddTimeEntriesAsync(offlineTimeEntries.ToArray());
                        if (addedTimeEntiesResult.Success && addedTimeEntiesResult.TimeEntries != null)
                        {
                            foreach (TimeEntryResponse addedTimeEnty in addedTimeEntiesResult.TimeEntries)
                            {
                                if (addedTimeEnty.ErrorId == 0)
                                {
                                    // Each server response is matched to a local entry by
                                    // ReferenceId first and, when none matches, by TimeEntryId.
                                    // The same lookup is repeated in the error branches below.
                                    var localTimeEnty =
                                        offlineTimeEntries.FirstOrDefault(x =>
                                            x.ReferenceId == addedTimeEnty.ReferenceId);
                                    if (localTimeEnty == null)
                                    {
                                        localTimeEnty = offlineTimeEntries.FirstOrDefault(x =>
                                            x.TimeEntryId == addedTimeEnty.TimeEntryId);
                                    }

                                    if (localTimeEnty != null)
                                    {
                                        // The stored row is deleted while the object still holds
                                        // the values it was stored with. Only then does it receive
                                        // the server's TimeEntryId and lose its offline flag, so
                                        // the insert below stores it as a synced entry under the
                                        // new id.
                                        lock (_collisionLock)
                                        {
                                            _db.Delete(localTimeEnty);
                                        }

                                        localTimeEnty.TimeEntryId = addedTimeEnty.TimeEntryId;
                                        localTimeEnty.IsOffline = false;
                                    }
                                    lock (_collisionLock)
                                    {
                                        _db.Insert(localTimeEnty);
                                    }
                                }
                                else if (addedTimeEnty.ErrorId == 1008) //if the entry does not exist then delete it.
                                {
                                    var localTimeEnty =
                                        offlineTimeEntries.FirstOrDefault(x =>
                                            x.ReferenceId == addedTimeEnty.ReferenceId);
                                    if (localTimeEnty == null)
                                    {
                                        localTimeEnty = offlineTimeEntries.FirstOrDefault(x =>
                                            x.TimeEntryId == addedTimeEnty.TimeEntryId);
                                    }

                                    if (localTimeEnty != null)
                                    {
                                        lock (_collisionLock)
                                        {
                                            _db.Delete(localTimeEnty);
                                        }
                                    }
                                }
                                else if (addedTimeEnty.ErrorId == 1010) //Project is locked we need to delete what we tried to add
                                {
                                    var localTimeEnty =
                                        offlineTimeEntries.FirstOrDefault(x =>
                                            x.ReferenceId == addedTimeEnty.ReferenceId);
                                    if (localTimeEnty == null)
                                    {
                                        localTimeEnty = offlineTimeEntries.FirstOrDefault(x =>
                                            x.TimeEntryId == addedTimeEnty.TimeEntryId);
                                    }

                                    if (localTimeEnty != null)
                                    {
                                        lock (_collisionLock)
                                        {
                                            _db.Delete(localTimeEnty);
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other ErrorId aborts the whole sync. The transaction is
                                    // rolled back, undoing the reference data already written, and
                                    // the first failing entry's message is returned while later
                                    // responses go unprocessed.
                                    lock (_collisionLock)
                                    {
                                        _db.Rollback();
                                    }

                                    return addedTimeEnty.ErrorMessage;
                                }
                            }
                        }
                        else
                        {
                            // A failed push, or one with a null response list, also rolls back
                            // everything written so far in this sync.
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return addedTimeEntiesResult.MessageError;
                        }
                    }

                    SetProgress(progress, "Working on time enties", 71);
                    bool loadMoreTimeEntries = true;
                    int pn = 1;
                    List<TimeEntry> newTimeEntries = new List<TimeEntry>();
                    // Time entries page in 1000s. The bar advances from 71 using a width of 8; the
                    // next fixed mark is 79 for expenses.
                    while (loadMoreTimeEntries)
                    {
                        var timeEntriesResult = await _apiClient.GetTimeEntriesAsync(pn, 1000, false);
                        if (timeEntriesResult.Success && timeEntriesResult.TimeEntries != null)
                        {
                            newTimeEntries.AddRange(timeEntriesResult.TimeEntries);
                            SetProgress(progress, progress.Title, 71 + GetPercentOfTheNumber(newTimeEntries.Count, timeEntriesResult.TotalRecordCount, 8));
                            if (!timeEntriesResult.TimeEntries.Any() || newTimeEntries.Count >= timeEntriesResult.TotalRecordCount)
                            {
                                loadMoreTimeEntries = false;
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return timeEntriesResult.MessageError;
                        }


                        pn++;
                    }

                    // Each pulled time entry replaces any stored row with the same TimeEntryId,
                    // looked up one at a time in the table. Stored entries the server did not
                    // return are left in place.
                    foreach (var newTimeEntry in newTimeEntries)
                    {
                        TimeEntry te = null;
                        lock (_collisionLock)
                        {
                            te = _db.Table<TimeEntry>()
                                .FirstOrDefault(x => x.TimeEntryId == newTimeEntry.TimeEntryId);
                        }

                        if (te != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.Delete(te);
                            }
                        }

                        lock (_collisionLock)
                        {
                            _db.Insert(newTimeEntry);
                        }
                    }

                    SetProgress(progress, "Working on Expense Entries", 79);

                    var offlineExpenseEntries = new List<ExpenseEntry>();
                    lock (_collisionLock)
                    {
                        offlineExpenseEntries =
                            _db.Table<ExpenseEntry>().Where(x => x.IsOffline == true).ToList();
                    }

                    // The expense push mirrors the time-entry push, matching each response by
                    // ReferenceId and then by ExpenseId.
                    if (offlineExpenseEntries.Count > 0)
                    {
                        var addedExpenseEntiesResult =
                            await _apiClient.AddExpenseEntriesAsync(offlineExpenseEntries.ToArray());
                        foreach (ExpenseEntryResponse addedExpenseEnty in addedExpenseEntiesResult.ExpenseEntries)
                        {
                            // Only ErrorId 0 counts as success for expenses. Every other code,
                            // with no special cases like those for time entries, rolls back the
                            // sync and returns that entry's message.
                            if (addedExpenseEnty.ErrorId == 0)
                            {
                                var localExpenseEnty =
                                    offlineExpenseEntries.FirstOrDefault(x =>
                                        x.ReferenceId == addedExpenseEnty.ReferenceId);
                                if (localExpenseEnty == null)
                                {
                                    localExpenseEnty = offlineExpenseEntries.FirstOrDefault(x =>
                                        x.ExpenseId == addedExpenseEnty.ExpenseId);
                                }

                                if (localExpenseEnty != null)
                                {
                                    lock (_collisionLock)
                                    {
                                        _db.Delete(localExpenseEnty);
                                    }

                                    localExpenseEnty.ExpenseId = addedExpenseEnty.ExpenseId;
                                    localExpenseEnty.IsOffline = false;
                                }
                                lock (_collisionLock)
                                {
                                    _db.Insert(localExpenseEnty);
                                }
                            }
                            else
                            {
                                lock (_collisionLock)
                                {
                                    _db.Rollback();
                                }

                                return addedExpenseEnty.ErrorMessage;
                            }
                        }
                    }

                    SetProgress(progress, "Working on Expense Entries", 80);
                    bool loadMoreExpenseEntries = true;
                    int pne = 1;
                    List<ExpenseEntry> newExpenses = new List<ExpenseEntry>();
                    // For example, with TotalRecordCount 1500, a first page of 1000 rows holding
                    // 990 distinct ids leaves receivedExpenses at 1000 and newExpenses at 990, so
                    // the second page is still requested.
                    int receivedExpenses = 0;
                    while (loadMoreExpenseEntries)
                    {
                        var expensesResult = await _apiClient.GetExpensesAsync(pne, 1000, false);
                        if (expensesResult.Success && expensesResult.ExpenseEntries != null)
                        {
                            // Duplicates by ExpenseId are removed within each page. The stop
                            // condition compares TotalRecordCount with the rows received, not
                            // with the distinct expenses kept.
                            receivedExpenses += expensesResult.ExpenseEntries.Count();
                            newExpenses.AddRange(expensesResult.ExpenseEntries.GroupBy(x => x.ExpenseId).Select(x=> x.First()));
                            if (!expensesResult.ExpenseEntries.Any() || receivedExpenses >= expensesResult.TotalRecordCount)
                            {
                                loadMoreExpenseEntries = false;
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return expensesResult.MessageError;
                        }

                        pne++;
                    }

                    // Each expense replaces a stored row with the same ExpenseId. An id repeated
                    // across two pages survives the per-page grouping, and the later copy then
                    // replaces the one inserted from the earlier page.
                    foreach (var newExpense in newExpenses)
                    {
                        ExpenseEntry te = null;
                        lock (_collisionLock)
                        {
                            te = _db.Table<ExpenseEntry>()
                                .FirstOrDefault(x => x.ExpenseId == newExpense.ExpenseId);
                        }

                        if (te != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.Delete(te);
                            }
                        }

                        lock (_collisionLock)
                        {
                            _db.Insert(newExpense);
                        }
                    }

                    // The commit makes every table change permanent at once. The firm and user
                    // steps below run after it, so a failure there returns an error without
                    // undoing the synced data.
                    lock (_collisionLock)
                    {
                        _db.Commit();
                    }
                    // Called only on the success path, after the commit.
                    CleanCache();

                    SetProgress(progress, "Loading Firm", 88);
                    // firm is read from Settings.FirmModel once and updated by the two steps
                    // below. It is assigned back only at the end, so a failure in either step
                    // returns before Settings.FirmModel is written.
                    FirmModelResponse firm = Settings.FirmModel;

                    var firmResult = await _apiClient.GetFirmAsync(Settings.FirmModel.Firm.FirmId);
                    if (firmResult.Success)
                    {
                        // The rounding hours and minutes go into Settings immediately, so they
                        // stay updated even if the user step below fails.
                        Settings.FirmTimerRoundingHours = firmResult.TimerRoundingHours;
                        Settings.FirmTimerRoundingMinutes = firmResult.TimerRoundingMinutes;
                        firm.FirmResponse = firmResult;
                    }
                    else
                    {
                        return firmResult.MessageError;
                    }

                    SetProgress(progress, "Loading User", 92);
                    var user = await _apiClient.GetUserAsync();
                    if (user.Success)
                    {
                        // The entry matching Settings.FirmId is taken from the user's list of
                        // firms. FirmId is stored as a string and parsed here, and if no firm in
                        // the list matches, Firm becomes null.
                        firm.Firm = user.Firms.FirstOrDefault(x => x.FirmId == int.Parse(Settings.FirmId));
                    }
                    else
                    {
                        return user.MessageError;
                    }

                    Settings.FirmModel = firm;

                    // LastSyncDate is written only on full success and takes the server time
                    // reported with the client-project pages, not the device clock.
                    Settings.LastSyncDate = serverTime;

                    // The returned task is awaited, so publishing DataSyncedMessage completes
                    // before SyncAsync returns its null result.
                    await Caliburn.Micro.IoC.Get<Caliburn.Micro.IEventAggregator>().PublishOnCurrentThreadAsync(new DataSyncedMessage());
                    result = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from a network call or the database, rolls back the open
                // transaction, and its message becomes the result.
                lock (_collisionLock)
                {
                    _db.Rollback();
                }

                result = ex.Message;
            }
            finally
            {
                // The flag is cleared on every path through the try, including early error
                // returns, so a later call can start a new sync.
                IsSyncProcess = false;

                // When multiple timers are enabled, LoadExTimeEntriesAsync runs after every
                // attempt, successful or not, while the dialog shows 96.
                if (App.EnableMultiTimers)
                {
                    SetProgress(progress, "Loading Timers", 96);
                    await LoadExTimeEntriesAsync();
                }

                progress?.Dispose();
            }

            // Reached only on the initial-sync branch, on the success path and after an exception;
            // stage failures return from inside the try.
            return result;
        }
    }
}
