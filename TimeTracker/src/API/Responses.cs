/*
 * Holds the shapes of the service's answers, one class per call, each derived from ApiResponse and
 * meant to be filled from the service's answer. A caller reads the list or number it needs from
 * the class that matches the call it made. The classes share no state and hold no logic, so the
 * order in which they are used does not matter. Only the OAuth answer maps its keys explicitly
 * with JsonProperty; every other property is matched by its own name.
 */
using System;
using System.Collections.Generic;
using TimeTracker.Models;
using TimeTracker.Models.ActivityGroups;
using TimeTracker.Models.TimeOff;
using TimeTracker.Models.Intacct;

namespace TimeTracker.API
{
    /// <summary>
    /// Adds no members, like the other empty answers here: it carries only what ApiResponse holds,
    /// and adding a property is all it takes to read more of that answer.
    /// </summary>
    public class AddActivityResponse : ApiResponse
    {
    }

    public class DownloadInvoiceResponse : ApiResponse
    {
        /// <summary>
        /// Newtonsoft reads a byte array from a base64 string in the JSON; the property stays null
        /// if the key is absent.
        /// </summary>
        public byte[] InvoicePdf { get; set; }
    }

    public class EmployeesResponse : ApiResponse
    {
        public List<Employee> Employees { get; set; }
    }

    public class ExpenseTypesResponse : ApiResponse
    {
        public List<ExpenseType> ExpenseTypes { get; set; }
    }

    public class ExpensesResponse : ApiResponse
    {
        public List<ExpenseEntry> ExpenseEntries { get; set; }
        /// <summary>
        /// TotalRecordCount is a separate number from ExpenseEntries.Count, and nothing here keeps
        /// the two equal, so code that shows a total reads this rather than the list length.
        /// </summary>
        public int TotalRecordCount { get; set; }
    }

    public class GetActivitiesResponse : ApiResponse
    {
        public List<Activity> Activities { get; set; }
    }

    public class GetActivityGroupsResponse : ApiResponse
    {
        public List<ActivityGroup> ActivityGroups { get; set; }
    }

    public class GetBreakRulesSettingsResponse : ApiResponse
    {
        public List<BreakRuleSettings> BreakRulesSettings { get; set; }
    }

    public class GetChatbotMessagesResponse : ApiResponse
    {
    }

    public class GetClassesResponse : ApiResponse
    {
        public List<Class> Classes { get; set; }
    }

    public class GetClientsResponse : ApiResponse
    {
        /// <summary>
        /// ClientProject is the type the app's mapper copies onto itself.
        /// </summary>
        public List<ClientProject> Clients { get; set; }
        public int TotalRecordCount { get; set; }
    }

    public class GetEmployeeTimeCardResponse : ApiResponse
    {
    }

    public class GetFirmStatusesResponse : ApiResponse
    {
    }

    public class GetGeopositionResponse : ApiResponse
    {
    }

    public class GetInvoicesResponse : ApiResponse
    {
        public List<Invoice> Invoices { get; set; }
    }

    public class GetLitigationCodesResponse : ApiResponse
    {
        public List<LitigationCode> LitigationCodes { get; set; }
    }

    public class GetLocationsResponse : ApiResponse
    {
        public List<Location> Locations { get; set; }
    }

    public class GetLocksSettingsResponse : ApiResponse
    {
        public List<LockedDay> LockedDays { get; set; }
    }

    /// <summary>The OAuth token endpoint's answer.</summary>
    public class GetOAuthTokenResponse : ApiResponse
    {
        /// <summary>
        /// Newtonsoft maps the snake_case keys access_token and token_type onto these properties;
        /// without the attributes, both would stay null because the underscores do not match the
        /// names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [Newtonsoft.Json.JsonProperty("token_type")]
        public string TokenType { get; set; }
    }

    public class GetPayrollsResponse : ApiResponse
    {
        public List<Payroll> Payrolls { get; set; }
    }

    public class GetProductsResponse : ApiResponse
    {
        public List<Product> Products { get; set; }
    }

    public class GetRateResponse : ApiResponse
    {
    }

    public class GetScheduleColorsResponse : ApiResponse
    {
        public List<ScheduleColorModel> ScheduleColors { get; set; }
    }

    public class GetSchedulesResponse : ApiResponse
    {
        public List<ScheduleModel> Schedules { get; set; }
    }

    public class GetTaskCodesResponse : ApiResponse
    {
        public List<TaskCode> TaskCodes { get; set; }
    }

    public class GetTimeCardSummaryResponse : ApiResponse
    {
        /// <summary>
        /// Both values are whole minutes: WorkedMinutes 450 reads as 7 h 30 min, and BreakMinutes
        /// 30 as half an hour.
        /// </summary>
        public int WorkedMinutes { get; set; }
        public int BreakMinutes { get; set; }
    }

    public class GetTimeClockOverTimeAlertResponse : ApiResponse
    {
    }

    public class GetTimeClockSettingNotificaitonResponse : ApiResponse
    {
    }

    public class GetTimeClockSettingsResponse : ApiResponse
    {
    }

    public class GetTimeEntriesResponse : ApiResponse
    {
        public List<TimeEntry> TimeEntries { get; set; }
        /// <summary>
        /// As with expenses, this count stands apart from TimeEntries.Count.
        /// </summary>
        public int TotalRecordCount { get; set; }
    }

    public class GetTimeOffCodesResponse : ApiResponse
    {
        public List<TimeOffCode> TimeOffCodes { get; set; }
    }

    public class GetTimeOffEntriesResponse : ApiResponse
    {
        public List<TimeOffEntry> TimeOffEntries { get; set; }
        public int TotalRecordCount { get; set; }
    }

    public class GetTimeOffPayrollsResponse : ApiResponse
    {
        public List<TimeOffPayroll> TimeOffPayrolls { get; set; }
    }

    /// <summary>The firm's time-off rules: the days of the week no time off is taken on, the hours of a day off.</summary>
    public class GetTimeOffSettingsResponse : ApiResponse
    {
        /// <summary>
        /// These are System.DayOfWeek values, so Newtonsoft accepts each entry either as the enum's
        /// number (0 for Sunday) or as its name.
        /// </summary>
        public List<DayOfWeek> DaysOfWeekOff { get; set; }
        /// <summary>
        /// A whole number of hours, such as 8; a fractional day such as 7.5 cannot be held.
        /// </summary>
        public int HoursPerDay { get; set; }
    }

    public class GetTimersResponse : ApiResponse
    {
        public List<ExTimerEntry> Timers { get; set; }
    }

    public class GetUserResponse : ApiResponse
    {
        public List<Firm> Firms { get; set; }
    }

    public class OnTheClockDataResponse : ApiResponse
    {
        public List<OnTheClockEmployee> Employees { get; set; }
    }

    public class OnTheClockTimerDataResponse : ApiResponse
    {
        public List<OnTheClockTimer> Timers { get; set; }
    }

    public class SaveTimeCardResponse : ApiResponse
    {
    }

    public class SaveTimeOffEntriesResponse : ApiResponse
    {
        /// <summary>
        /// Lists the same TimeOffEntry type that SaveTimeOffEntriesRequest sends, so the saved
        /// entries can stand in for the ones sent.
        /// </summary>
        public List<TimeOffEntry> TimeOffEntries { get; set; }
    }

    public class SaveTimerResponse : ApiResponse
    {
        /// <summary>
        /// A plain int, so it is 0 when the key is missing from the answer.
        /// </summary>
        public int TimerId { get; set; }
    }

    public class SendGeopositionResponse : ApiResponse
    {
    }

    /// <summary>The user's time card of today; saved with Action, a GeolocationAction code (CI, BI, BO, CO).</summary>
    public class TimeCardResponse : ApiResponse
    {
        public int UserId { get; set; }
        public int TimeCardId { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// Null when the answer has no Items key, rather than an empty list.
        /// </summary>
        public List<TimeCardItem> Items { get; set; }
    }

    public class UpdateExpensesStatusResponse : ApiResponse
    {
        /// <summary>
        /// Per-entry results of a batch status change, held in their own Resp type rather than as
        /// ExpenseEntry.
        /// </summary>
        public List<ExpenseEntryBatchUpdateObjectResp> ExpenseEntries { get; set; }
    }

    public class UpdateTimeEntryStatusResponse : ApiResponse
    {
        public List<TimeEntryBatchUpdateObjectResp> TimeEntries { get; set; }
    }

    public class UploadImagesExpenseResponse : ApiResponse
    {
    }
}
