/*
 * Rebuilds the local SQLite cache from the server in one pass. It opens a transaction, empties
 * every cached table, then downloads each reference list in a fixed order and inserts it. The
 * first failed response rolls the transaction back and returns that response's error text. Each
 * database call takes _collisionLock on its own, while the network awaits run outside the lock. On
 * success it commits and then migrates time entries held by a cached OldUser. It records the
 * employees call's server time, clears the in-memory cache and publishes DataSyncedMessage.
 * IsSyncProcess keeps overlapping syncs out and is reset in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using Caliburn.Micro;
using SQLite;
using SQLiteNetExtensions.Extensions;
using TimeTracker.API;
using TimeTracker.API.Intacct;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Models.ActivityGroups;
using TimeTracker.Models.CachedData;
using TimeTracker.Models.Intacct;
using TimeTracker.Models.TimeOff;

namespace TimeTracker.Services
{
    public partial class DataService
    {
        /// <summary>
        /// Returns null on success, an empty string when a sync is already running, and otherwise
        /// the failing response's MessageError or a caught exception's Message. Callers tell
        /// success from failure by null, not by emptiness.
        /// </summary>
        public async Task<string> FullDataSync()
        {
            // A second call made while one is in progress returns at once with "" and touches
            // neither the database nor the progress dialog.
            if (IsSyncProcess)
                return "";

            // The progress object from GetProgress lives across all stages, including the finally
            // block. It is disposed only after that block has run.
            using (var progress = GetProgress())
            {
                try
                {
                    try
                    {
                        IsSyncProcess = true;
                        // This flag is set to false here and is never set back to true in this
                        // method. A run that fails or is interrupted therefore leaves it false.
                        Settings.IsInitialSyncCompleted = false;

                        // C# forbids await inside a lock body. So each database step takes the
                        // lock separately, and the API calls between them run unlocked while the
                        // transaction stays open.
                        lock (_collisionLock)
                        {
                            _db.BeginTransaction();

                            // Every table below is emptied inside the transaction, so a later
                            // Rollback restores the old rows. TimeEntry, ExpenseEntry, BreakEntry
                            // and TimeOffEntry are cleared but not reloaded from the API here.
                            // Only TimeEntry gets rows back, from the OldUser conversion further
                            // down.
                            _db.DeleteAll<Employee>();
                            _db.DeleteAll<ActivityGroup>();
                            _db.DeleteAll<ActivityInfoModel>();
                            _db.DeleteAll<ClientProject>();
                            _db.DeleteAll<Activity>();
                            _db.DeleteAll<TimeEntry>();
                            _db.DeleteAll<Payroll>();
                            _db.DeleteAll<Class>();
                            _db.DeleteAll<Location>();
                            _db.DeleteAll<TaskCode>();
                            _db.DeleteAll<LitigationCode>();
                            _db.DeleteAll<Product>();
                            _db.DeleteAll<ExpenseEntry>();
                            _db.DeleteAll<ExpenseType>();
                            _db.DeleteAll<Invoice>();
                            _db.DeleteAll<BreakRuleSettings>();
                            _db.DeleteAll<LockedDay>();
                            _db.DeleteAll<ScheduleColorModel>();
                            _db.DeleteAll<BreakEntry>();
                            _db.DeleteAll<TimeOffCode>();
                            _db.DeleteAll<TimeOffEntry>();
                            _db.DeleteAll<IntacctTaskModel>();
                            _db.DeleteAll<IntacctClassModel>();
                            _db.DeleteAll<IntacctLocationModel>();
                            _db.DeleteAll<IntacctDepartmentModel>();
                        }

                        // The third SetProgress argument is a percentage that only increases from
                        // stage to stage: 1, 6, 10 and so on up to 77. The client-project stage
                        // adds up to 18 more, and the ex-time-entry step in finally reports 95.
                        SetProgress(progress, "Loading Products", 1);
                        var productsRes = await _apiClient.GetProductsAsync();
                        if (productsRes.Success && productsRes.Products != null)
                        {
                            lock (_collisionLock)
                            {
                                // Duplicate ids from the server are collapsed by keeping the first
                                // item of each ProductId group. For example, two products with id
                                // 7 become the first one seen.
                                var products = productsRes.Products.GroupBy(x => x.ProductId).Select(x => x.First());
                                _db.InsertAll(products, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                // Any unsuccessful response, or a successful one with a null list,
                                // undoes all deletes and inserts made so far. The early return
                                // still runs finally, so IsSyncProcess is reset.
                                _db.Rollback();
                            }

                            return productsRes.MessageError;
                        }

                        SetProgress(progress, "Loading Employees", 6);
                        var employeesRes = await _apiClient.GetEmployeesAsync();
                        if (employeesRes.Success && employeesRes.Employees != null)
                        {
                            lock (_collisionLock)
                            {
                                // Same first-wins de-duplication, by EmployeeId. employeesRes is
                                // kept alive to the end because its ServerTime becomes
                                // LastSyncDate.
                                var employees = employeesRes.Employees.GroupBy(x => x.EmployeeId).Select(x => x.First());
                                _db.InsertAll(employees, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return employeesRes.MessageError;
                        }


                        SetProgress(progress, "Loading Activities", 10);
                        var activitiesRes = await _apiClient.GetActivitiesAsync();
                        if (activitiesRes.Success && activitiesRes.Activities != null)
                        {
                            lock (_collisionLock)
                            {
                                var activities = activitiesRes.Activities.GroupBy(x => x.ActivityId).Select(x => x.First());
                                _db.InsertAll(activities, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return activitiesRes.MessageError;
                        }

                        SetProgress(progress, "Loading Payrolls", 14);
                        var payrollsRes = await _apiClient.GetPayrollsAsync();
                        if (payrollsRes.Success && payrollsRes.Payrolls != null)
                        {
                            lock (_collisionLock)
                            {
                                var payrolls = payrollsRes.Payrolls.GroupBy(x => x.PayrollId).Select(x => x.First());
                                _db.InsertAll(payrolls, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return payrollsRes.MessageError;
                        }


                        SetProgress(progress, "Loading Classes", 18);
                        var classesRes = await _apiClient.GetClassesAsync();
                        if (classesRes.Success && classesRes.Classes != null)
                        {
                            lock (_collisionLock)
                            {
                                var cls = classesRes.Classes.GroupBy(x => x.ClassId).Select(x => x.First());
                                _db.InsertAll(cls, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return classesRes.MessageError;
                        }

                        SetProgress(progress, "Loading Intacct Tasks", 19);
                        var intacctTaskRes = await _apiClient.GetIntacctTasksAsync();
                        if (intacctTaskRes.Success && intacctTaskRes.Tasks != null)
                        {
                            lock (_collisionLock)
                            {
                                // Intacct tasks are de-duplicated by TaskIntacctId. The Intacct
                                // classes, departments and locations that follow are inserted as
                                // received, without grouping.
                                var tasks = intacctTaskRes.Tasks.GroupBy(x => x.TaskIntacctId).Select(x => x.First());
                                _db.InsertAll(tasks, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return intacctTaskRes.MessageError;
                        }

                        SetProgress(progress, "Loading Intacct Classes", 20);
                        var intacctClassesRes = await _apiClient.GetIntacctClassesAsync();
                        if (intacctClassesRes.Success && intacctClassesRes.Classes != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(intacctClassesRes.Classes, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return intacctClassesRes.MessageError;
                        }

                        SetProgress(progress, "Loading Intacct Departments", 21);
                        var intacctDepartmentsRes = await _apiClient.GetIntacctDepartmentsAsync();
                        if (intacctDepartmentsRes.Success && intacctDepartmentsRes.Departments != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(intacctDepartmentsRes.Departments, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return intacctDepartmentsRes.MessageError;
                        }

                        SetProgress(progress, "Loading Intacct Locations", 22);
                        var intacctLocationsRes = await _apiClient.GetIntacctLocationsAsync();
                        if (intacctLocationsRes.Success && intacctLocationsRes.Locations != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(intacctLocationsRes.Locations, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return intacctLocationsRes.MessageError;
                        }

                        SetProgress(progress, "Loading Locations", 23);
                        var locationsRes = await _apiClient.GetLocationsAsync();
                        if (locationsRes.Success && locationsRes.Locations != null)
                        {
                            lock (_collisionLock)
                            {
                                var locations =
                                    locationsRes.Locations.GroupBy(x => x.LocationId).Select(x => x.First());
                                _db.InsertAll(locations, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return locationsRes.MessageError;
                        }

                        SetProgress(progress, "Loading Task Codes", 27);
                        var taskCodesRes = await _apiClient.GetTaskCodesAsync();
                        if (taskCodesRes.Success && taskCodesRes.TaskCodes != null)
                        {
                            lock (_collisionLock)
                            {
                                var taskCodes =
                                    taskCodesRes.TaskCodes.GroupBy(x => x.TaskCodeId).Select(x => x.First());
                                _db.InsertAll(taskCodes, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return taskCodesRes.MessageError;
                        }

                        SetProgress(progress, "Loading Litigation Codes", 35);
                        var litCodesRes = await _apiClient.GetLitigationCodesAsync();
                        if (litCodesRes.Success && litCodesRes.LitigationCodes != null)
                        {
                            lock (_collisionLock)
                            {
                                // Litigation codes, break-rule settings, locked days, schedule
                                // colors and time-off codes are also passed to InsertAll without
                                // de-duplication.
                                _db.InsertAll(litCodesRes.LitigationCodes, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return litCodesRes.MessageError;
                        }


                        SetProgress(progress, "Loading Expense Types", 39);
                        var typesRes = await _apiClient.GetExpenseTypesAsync();
                        if (typesRes.Success && typesRes.ExpenseTypes != null)
                        {
                            lock (_collisionLock)
                            {
                                var types = typesRes.ExpenseTypes.GroupBy(x => x.ExpenseTypeId).Select(x => x.First());
                                _db.InsertAll(types, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return typesRes.MessageError;
                        }

                        SetProgress(progress, "Loading Invoices", 44);
                        var invoicesRes = await _apiClient.GetInvoicesAsync();
                        if (invoicesRes.Success && invoicesRes.Invoices != null)
                        {
                            lock (_collisionLock)
                            {
                                var invoices = invoicesRes.Invoices.GroupBy(x => x.InvoiceId).Select(x => x.First());
                                _db.InsertAll(invoices, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return invoicesRes.MessageError;
                        }

                        SetProgress(progress, "Loading BreakRules Settings", 48);
                        var brRes = await _apiClient.GetBreakRulesSettingsAsync();
                        if (brRes.Success && brRes.BreakRulesSettings != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(brRes.BreakRulesSettings, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return brRes.MessageError;
                        }

                        SetProgress(progress, "Loading Locked Days", 52);
                        var locksRes = await _apiClient.GetLocksSettingsAsync();
                        if (locksRes.Success && locksRes.LockedDays != null)
                        {
                            lock (_collisionLock)
                            {
                                _db.InsertAll(locksRes.LockedDays, true);
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return locksRes.MessageError;
                        }

                        // The schedule-color stage is skipped entirely for the TB build. That
                        // means no request is made and a failure there cannot abort the sync.
                        if (App.Build != BuildModel.TB)
                        {
                            SetProgress(progress, "Loading Schedule colors", 56);
                            var scheduleColorsRes = await _apiClient.GetScheduleColorsAsync();
                            if (scheduleColorsRes.Success && scheduleColorsRes.ScheduleColors != null)
                            {
                                lock (_collisionLock)
                                {
                                    _db.InsertAll(scheduleColorsRes.ScheduleColors, true);
                                }
                            }
                            else
                            {
                                lock (_collisionLock)
                                {
                                    _db.Rollback();
                                }

                                return scheduleColorsRes.MessageError;
                            }
                        }

                        // Time-off codes are fetched only when the firm has time off enabled.
                        // Otherwise the TimeOffCode table stays empty after the delete above.
                        if (Settings.FirmModel.FirmResponse.IsTimeOffEnabled)
                        {
                            SetProgress(progress, "Loading Time Off Codes", 61);
                            // An empty id list is passed together with true, so no particular
                            // codes are named in the request.
                            var timeOffRes = await _apiClient.GetTimeOffCodesAsync(new List<int>(), true);
                            if (timeOffRes.Success && timeOffRes.TimeOffCodes != null)
                            {
                                lock (_collisionLock)
                                {
                                    _db.InsertAll(timeOffRes.TimeOffCodes, true);
                                }
                            }
                            else
                            {
                                lock (_collisionLock)
                                {
                                    _db.Rollback();
                                }

                                return timeOffRes.MessageError;
                            }
                        }


                        SetProgress(progress, "Loading Activity Groups", 75);
                        var activityGroupsRes = await _apiClient.GetActivityGroupsAsync(true);
                        if (activityGroupsRes.Success && activityGroupsRes.ActivityGroups != null)
                        {
                            lock (_collisionLock)
                            {
                                foreach (var activityGroup in activityGroupsRes.ActivityGroups)
                                {
                                    // Each group's activities are flattened into link rows of
                                    // activity id, active flag and owning group id. If a group's
                                    // Activities is null, Select throws, and the outer catch rolls
                                    // back and returns the exception message.
                                    var activities = activityGroup.Activities.Select(a => new ActivityInfoModel()
                                    {
                                        ActivityId = a.ActivityId,
                                        IsActive = a.IsActive,
                                        ActivityGroupId = activityGroup.ActivityGroupId
                                    }).ToList();
                                    // The group row goes in before its link rows, one group at a
                                    // time, all under a single lock hold.
                                    _db.Insert(activityGroup);
                                    _db.InsertAll(activities, true);
                                }
                            }
                        }
                        else
                        {
                            lock (_collisionLock)
                            {
                                _db.Rollback();
                            }

                            return activityGroupsRes.MessageError;
                        }

                        SetProgress(progress, "Loading Clients Projects", 77);

                        var hasMore = true;

                        // Pages are requested from index 1 in blocks of 5000 and gathered in
                        // memory. They are written in one InsertAll after the last page. For
                        // example, with TotalRecordCount 12000, pages 1 to 3 return 5000, 5000 and
                        // 2000. After page 3 the count is 12000 and the loop stops.
                        int index = 1;
                        var list = new List<ClientProject>();
                        // The loop ends when the collected count reaches TotalRecordCount or the
                        // server returns an empty page.
                        while (hasMore)
                        {
                            // index++ passes the current page number and moves on to the next one
                            // for the following iteration.
                            var clientsResponse = await _apiClient.GetClientsProjectsAsync(index++, 5000);
                            if (clientsResponse.Success && clientsResponse.Clients != null)
                            {
                                list.AddRange(clientsResponse.Clients);
                                // The title is reused so only the percentage moves. The offset
                                // above 77 comes from GetPercentOfTheNumber with the collected
                                // count, the server total and 18.
                                SetProgress(progress, progress.Title,
                                    77 + GetPercentOfTheNumber(list.Count, clientsResponse.TotalRecordCount, 18));
                                // TotalRecordCount is read from each page's response, so the
                                // latest page's value decides when to stop.
                                if (!clientsResponse.Clients.Any() || list.Count >= clientsResponse.TotalRecordCount)
                                {
                                    hasMore = false;
                                    lock (_collisionLock)
                                    {
                                        _db.InsertAll(list, true);
                                    }
                                }
                            }
                            else
                            {
                                // A failure on any page discards every page collected so far along
                                // with the whole transaction.
                                lock (_collisionLock)
                                {
                                    _db.Rollback();
                                }

                                return clientsResponse.MessageError;
                            }
                        }

                        //save converted entries
                        var cachedUser =
                            _db.GetAllWithChildren<OldUser>(x => x.UserId == Settings.UserId, true).FirstOrDefault();
                        // Rows are read with their children (the true flag asks for recursive
                        // loading). Conversion runs only when this user has at least one cached
                        // time entry.
                        if (cachedUser != null && cachedUser.CachedTimeEntries != null && cachedUser.CachedTimeEntries.Count > 0)
                        {
                            var l = new List<TimeEntry>();
                            foreach (var e in cachedUser.CachedTimeEntries)
                            {
                                // Each cached entry is mapped to TimeEntry through the app's
                                // AutoMapper configuration. A mapping exception reaches the catch
                                // below and rolls back the whole sync.
                                l.Add(App.Mapper.Map<TimeEntry>(e));
                            }
                            lock (_collisionLock)
                            {
                                _db.InsertAll(l, true);
                                // The old user is deleted with cascade (true), so the cached
                                // entries are not converted again on the next sync.
                                _db.Delete(cachedUser, true);
                            }
                        }

                        lock (_collisionLock)
                        {
                            // Everything from the deletes to the migrated entries becomes visible
                            // together here. Nothing before this point is permanent.
                            _db.Commit();
                        }

                        // CleanCache runs only after a successful commit. This keeps the in-memory
                        // state in line with the newly written tables.
                        CleanCache();
                        // The server time comes from the employees response, not from the final
                        // call. It marks the point the downloaded data is dated from.
                        Settings.LastSyncDate = employeesRes.ServerTime;
                        // Subscribers are notified on the calling thread, and the method waits for
                        // them before returning null.
                        await IoC.Get<IEventAggregator>().PublishOnCurrentThreadAsync(new DataSyncedMessage());

                        return null;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from an API call, a mapping or a database call lands here.
                        // The open transaction is undone and the exception text is returned
                        // instead of being thrown.
                        lock (_collisionLock)
                        {
                            _db.Rollback();
                        }

                        return ex.Message;
                    }
                }
                finally
                {
                    // Runs on every exit path, including the early "error" returns and the catch.
                    // This lets a later FullDataSync proceed.
                    IsSyncProcess = false;

                    // When multiple timers are enabled, ex time entries are loaded whether the
                    // sync succeeded or not. An exception from LoadExTimeEntriesAsync is not
                    // caught in this method and reaches the caller.
                    if (App.EnableMultiTimers)
                    {
                        SetProgress(progress, "Loading Ex Time Entries", 95);
                        await LoadExTimeEntriesAsync();
                    }
                }
            }
        }
    }
}
