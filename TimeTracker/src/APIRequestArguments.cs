/*
 * Declares plain data classes with public auto-properties and no logic, used as argument and
 * response shapes for project, time entry, expense entry, rate and geofencing calls. Batch
 * argument classes each wrap a single list of entries, and the per-entry response classes pair an
 * error id and message with the entry id they concern.
 */
using System.Collections.Generic;
using TimeTracker.API;

namespace TimeTracker
{
    /// <summary>
    /// Adds only the created client project on top of whatever ApiResponse already carries.
    /// </summary>
    public class AddProjectResponse:ApiResponse
    {
        public ClientProject Client { get; set; }

    }
    /// <summary>
    /// Does not derive from ApiResponse, so it declares its own error id and message fields
    /// alongside the entry's ids and status.
    /// </summary>
    public class TimeEntryResponse
    {
        public int ErrorId { get; set; }

        public string ErrorMessage { get; set; }

        public int TimeEntryId { get; set; }

        public int ReferenceId { get; set; }

        public EntryStatus TimeEntryStatusId { get; set; }
        
        public List<IntegrationStatusObject> IntegrationStatus { get; set; }
    }
    public class BatchUpdateArgs
    {
        public List<UpdateTimeEntriesStatusArgs> TimeEntries { get; set; }
    }
    public class AddTimeEntriesArgs
    {
        public List<TimeEntry> TimeEntries { get; set; }
    }
    
    public class TimeEntryBatchUpdateObjectArg
    {
        public int TimeEntryId { get; set; }

        public string  RejectionNote{ get; set; }
    }
    
    public class TimeEntryBatchUpdateObjectResp
    {
        public int ErrorId { get; set; }

        public string  ErrorMessage{ get; set; }

        public int TimeEntryId { get; set; }
        
        /// <summary>
        /// Same element type as the TimeEntryResponse list, written with its full namespace.
        /// </summary>
        public List<TimeTracker.API.IntegrationStatusObject> IntegrationStatus { get; set; }
    }
    public class ExpenseEntryBatchUpdateObjectArg
    {
        public int ExpenseEntryId { get; set; }

        public string  RejectionNote{ get; set; }
    }
    
    public class ExpenseEntryBatchUpdateObjectResp
    {
        public int ErrorId { get; set; }

        public string  ErrorMessage{ get; set; }

        public int ExpenseEntryId { get; set; }
    }
    public class AddExpenseEntriesArgs
    {
        public List<ExpenseEntry> ExpenseEntries { get; set; }
    }
    
    public class ExpensesUpdateStatusArgs
    {
        public List<UpdateExpenseEntriesStatusArgs> ExpenseEntries { get; set; }
    }

    public class GetRateArgs
    {
        public int ClientId { get; set; }
        public int ProjectId { get; set; }
        public int ActivityId { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// Held as a long rather than a DateTime, so callers must convert the date themselves.
        /// </summary>
        public long TimeEntryDate { get; set; }
    }
    public class GeofencingArg
    {
        public int TimeEntryId { get; set; }
        
        /// <summary>
        /// Coordinates are single-precision floats.
        /// </summary>
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }
}
