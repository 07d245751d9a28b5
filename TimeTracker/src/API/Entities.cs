/*
 * Define the objects exchanged as JSON with the mobile REST service through Newtonsoft.Json and
 * kept in the local SQLite cache through sqlite-net, whose PrimaryKey, AutoIncrement and Ignore
 * attributes shape the cache tables. Properties marked with both JsonIgnore and Ignore hold
 * computed display text, colours or screen state, so they are neither sent, received nor stored.
 * Several entities derive from PickerItem and override Name, so every picker reads one common
 * property. TimeEntry derives from BaseEntry so it can feed the entry lists. Time and expense
 * dates travel as long Unix timestamps and become DateTime only when read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using SQLite;
using TimeTracker.Helpers;
using TimeTracker.Models;
using Xamarin.Forms;

namespace TimeTracker.API
{
    // Entities the service sends and the cache stores; the id each sync de-duplicates by is the
    // table's primary key.

    public class Product
    {
        [PrimaryKey]
        public int ProductId { get; set; }
    }

    /// <summary>
    /// Only IsSelected raises PropertyChanged. The other properties are plain, so a bound view does
    /// not see changes to them.
    /// </summary>
    public class Employee : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isSelected;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [PrimaryKey]
        public int EmployeeId { get; set; }
        public string FullName { get; set; }
        public bool IsActive { get; set; }
        public EmployeeType EmployeeType { get; set; }

        [JsonIgnore, Ignore]
        public string Name => FullName;

        /// <summary>
        /// TypeName is the enum member's identifier, or its number when EmployeeType holds a value
        /// that has no member.
        /// </summary>
        [JsonIgnore, Ignore]
        public string TypeName => EmployeeType.ToString();

        /// <summary>What a filter picker shows for the employee.</summary>
        public override string ToString() => FullName;

        /// <summary>Ticked in the choice of users (select all ticks the rows shown).</summary>
        [JsonIgnore, Ignore]
        public bool IsSelected
        {
            get => _isSelected;
            // Raises the event on every assignment, even when the value is unchanged, so ticking
            // rows that are already ticked still notifies the view.
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        [JsonIgnore, Ignore]
        public Color RowBackgroundColor { get; set; }
    }

    /// <summary>
    /// Overriding Name lets a picker show ActivityName through the shared PickerItem property.
    /// Payroll, TaskCode, ExpenseType and ClientProject do the same with their own name fields.
    /// </summary>
    public class Activity : PickerItem
    {
        [PrimaryKey]
        public int ActivityId { get; set; }
        public string ActivityName { get; set; }
        public bool IsActive { get; set; }

        [JsonIgnore, Ignore]
        public override string Name => ActivityName;
    }

    public class Payroll : PickerItem
    {
        [PrimaryKey]
        public int PayrollId { get; set; }
        public string PayrollName { get; set; }

        [JsonIgnore, Ignore]
        public override string Name => PayrollName;
    }

    public class Class
    {
        [PrimaryKey]
        public int ClassId { get; set; }
    }

    public class Location
    {
        [PrimaryKey]
        public int LocationId { get; set; }
    }

    public class TaskCode : PickerItem
    {
        [PrimaryKey]
        public int TaskCodeId { get; set; }
        public string TaskCodeName { get; set; }

        [JsonIgnore, Ignore]
        public override string Name => TaskCodeName;
    }

    public class LitigationCode
    {
        [PrimaryKey]
        public int LitigationCodeId { get; set; }
    }

    public class ExpenseType : PickerItem
    {
        [PrimaryKey]
        public int ExpenseTypeId { get; set; }
        public string ExpenseTypeName { get; set; }
        public bool IsActive { get; set; }

        [JsonIgnore, Ignore]
        public override string Name => ExpenseTypeName;
    }

    public class Invoice
    {
        [PrimaryKey]
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public InvoiceStatus InvoiceStatus { get; set; }
        public int ClientId { get; set; }
        public int? ProjectId { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Unlike the entries' long timestamps, an invoice date arrives and is cached as a
        /// DateTime.
        /// </summary>
        public DateTime Date { get; set; }
        public decimal InvoiceAmount { get; set; }
        /// <summary>
        /// PaidInPercents compares this with InvoiceAmount. A payment of 50 on 200 gives 25, 250 on
        /// 200 is capped at 100, and an InvoiceAmount of 0 gives 0 without dividing.
        /// </summary>
        public decimal PaidAmount { get; set; }
        public decimal OwingAmount { get; set; }
        public bool IsFullyPaid { get; set; }
        public bool IsActive { get; set; }

        /// <summary>What the invoice covers (its period and entries), as the service describes it.</summary>
        public string InvoiceDescription { get; set; }

        /// <summary>The invoice list's group heading.</summary>
        [JsonIgnore, Ignore]
        public string FormattedDate => Date.ToString("MM/dd/yyyy");

        /// <summary>
        /// Only the Finalized status gives true; every other InvoiceStatus gives false.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsFinalized => InvoiceStatus == InvoiceStatus.Finalized;

        /// <summary>The paid part of the amount, 0 to 100.</summary>
        [JsonIgnore, Ignore]
        public double PaidInPercents => InvoiceAmount == 0 ? 0 : (double)Math.Min(100, PaidAmount * 100 / InvoiceAmount);

        /// <summary>
        /// Joins the formatted date and the number, so InvoiceNo "1042" gives the date followed by
        /// " #1042".
        /// </summary>
        [JsonIgnore, Ignore]
        public string DateWithInvoiceNumber => FormattedDate + " #" + InvoiceNo;
    }

    /// <summary>A break the firm allows: its name, kind, length and whether it is paid.</summary>
    public class BreakRuleSettings
    {
        /// <summary>
        /// The cache's own row number, assigned by SQLite on insert. The service identifies a rule
        /// by BreakRuleId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int BreakRuleId { get; set; }
        public string BreakRuleName { get; set; }
        public Models.Breaks.BreakType BreakType { get; set; }
        public int BreakMinutes { get; set; }
        public bool IsPaid { get; set; }

        /// <summary>
        /// BreakMinutes 30 with IsPaid false gives "30 min, unpaid".
        /// </summary>
        [JsonIgnore, Ignore]
        public string Details => BreakMinutes + " min, " + (IsPaid ? "paid" : "unpaid");

        /// <summary>The last break of a list shows no divider under it.</summary>
        [JsonIgnore, Ignore]
        public bool HideDeliver { get; set; }
    }

    /// <summary>A day on which entries may no longer be changed.</summary>
    public class LockedDay
    {
        /// <summary>
        /// The DateTime itself is the key, time part included, so two values on the same day with
        /// different times are separate rows.
        /// </summary>
        [PrimaryKey]
        public DateTime Value { get; set; }
    }

    public class ScheduleColorModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ColorName { get; set; }
        public string ColorCode { get; set; }
        /// <summary>
        /// A null ColorCode falls back to "#FFFFFF", and the hex text is parsed again on every
        /// read.
        /// </summary>
        [JsonIgnore, Ignore]
        public Color ColorValue => Color.FromHex(ColorCode ?? "#FFFFFF");
        /// <summary>
        /// Screen state that starts transparent and is neither stored nor sent.
        /// </summary>
        [JsonIgnore, Ignore]
        public Color BackgroundColor { get; set; } = Color.Transparent;
    }

    public class BreakEntry
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    /// <summary>A client, or one of its projects (ProjectId set), as the pickers offer them.</summary>
    public class ClientProject : PickerItem
    {
        /// <summary>
        /// SQLite numbers this in the cache, and it never appears in the JSON. The service
        /// identifies a row by ClientId together with ProjectId.
        /// </summary>
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int Id { get; set; }
        public int ClientId { get; set; }
        public int? ProjectId { get; set; }
        public string ClientName { get; set; }
        public string ProjectName { get; set; }
        /// <summary>The project's number (the projects list shows it).</summary>
        public string Number { get; set; }
        public bool IsActive { get; set; }
        public bool IsMLA { get; set; }

        /// <summary>
        /// This flag and the next make Name show ClientName alone, even for a project. Without
        /// them, ProjectId null or 0 gives just the client, so ClientName "North" gives "North".
        /// With ProjectId 7 and ProjectName "Roof" it gives "North : Roof".
        /// </summary>
        [JsonIgnore, Ignore]
        public bool CorrectNameToRemoveProjectNameForNewProject { get; set; }

        [JsonIgnore, Ignore]
        public bool CorrectNameToRemoveProjectNameForNewInvoice { get; set; }

        /// <summary>"Client : Project" for a project; the client's name alone for a client, or where a screen asks for it.</summary>
        [JsonIgnore, Ignore]
        public override string Name =>
            (ProjectId ?? 0) == 0 || CorrectNameToRemoveProjectNameForNewProject || CorrectNameToRemoveProjectNameForNewInvoice
                ? ClientName
                : ClientName + " : " + ProjectName;
    }

    public class Firm
    {
        public int FirmId { get; set; }
        public int EmployeeId { get; set; }
        public string FirmName { get; set; }
        public FirmStatus FirmStatusId { get; set; }
        public int ProductId { get; set; }
        public bool IsAdmin { get; set; }
    }

    /// <summary>A time entry (or, with IsBreakEntry, a break) as the service and the cache hold it.</summary>
    public class TimeEntry : BaseEntry
    {
        /// <summary>
        /// The service's id is also the cache key, so two entries with the same id compete for one
        /// row of the cache table.
        /// </summary>
        [PrimaryKey]
        public int TimeEntryId { get; set; }
        public int ReferenceId { get; set; }
        public int ClientId { get; set; }
        public int? ProjectId { get; set; }
        public int ActivityId { get; set; }
        public int? TaskCodeId { get; set; }
        public int? PayrollId { get; set; }
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A Unix timestamp that Date converts through DateTimeHelper.UnixTimeStampToDateTime on
        /// each read.
        /// </summary>
        public long TimeEntryDate { get; set; }
        public EntryStatus TimeEntryStatusId { get; set; }
        public BillingStatus BillingStatusId { get; set; }
        public string RejectionNote { get; set; }
        public bool IsBreakEntry { get; set; }
        /// <summary>
        /// Starts as true, so JSON without IsActive and objects built in code count as active.
        /// </summary>
        public bool IsActive { get; set; } = true;

        public override DateTime Date => DateTimeHelper.UnixTimeStampToDateTime(TimeEntryDate);
        /// <summary>
        /// Hours are written in the current culture and minutes are padded to two digits, so
        /// TotalHour 2 and TotalMinute 5 give "2h 05m".
        /// </summary>
        public override string EntryTime => TotalHour.ToString(CultureInfo.CurrentCulture) + "h " + TotalMinute.ToString("00") + "m";
        /// <summary>
        /// A time entry shows no duration and no start time: EntryDuration and StartDateTime are
        /// always null here.
        /// </summary>
        public override string EntryDuration => null;
        public override int EntryId => TimeEntryId;
        public override string Title => ClientName;
        public override string SubTitle => ActivityName;
        /// <summary>
        /// Built on the first read with ShowInfoBox false and kept in _infoBox, so later reads
        /// return the same object.
        /// </summary>
        public override EntryInfoBox InfoBox => _infoBox ?? (_infoBox = new EntryInfoBox { ShowInfoBox = false });
        public override DateTime? StartDateTime => null;

        /// <summary>
        /// Pending, Submitted, Rejected, Approved and Canceled each map to a theme colour; any
        /// other value is transparent.
        /// </summary>
        public override Color StatusColor
        {
            get
            {
                switch (TimeEntryStatusId)
                {
                    case EntryStatus.Pending: return Theme.COLOR_STATUS_PENDING;
                    case EntryStatus.Submitted: return Theme.COLOR_STATUS_SUBMITTED;
                    case EntryStatus.Rejected: return Theme.COLOR_STATUS_REJECTED;
                    case EntryStatus.Approved: return Theme.COLOR_STATUS_APPROVED;
                    case EntryStatus.Canceled: return Theme.COLOR_STATUS_CANCELED;
                    default: return Color.Transparent;
                }
            }
        }
    }

    public class ExpenseEntry : System.ComponentModel.INotifyPropertyChanged
    {
#pragma warning disable 67
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67

        [PrimaryKey]
        public int ExpenseId { get; set; }
        public int ReferenceId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int ClientId { get; set; }
        public int? ProjectId { get; set; }
        public string ClientName { get; set; }
        public int ExpenseTypeId { get; set; }
        /// <summary>
        /// A null or empty name makes HasAttachedActivity false, while blank text still counts as a
        /// type.
        /// </summary>
        public string ExpenseTypeName { get; set; }
        /// <summary>
        /// Converted to Date the same way as TimeEntry.TimeEntryDate.
        /// </summary>
        public long ExpenseDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Cost { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalCost { get; set; }
        public string Description { get; set; }
        public bool IsReimbursable { get; set; }
        public bool HasAttachment { get; set; }
        public string AttachmentFileName { get; set; }
        public ExpenseEntryStatus ExpenseEntryStatusId { get; set; }
        public BillingStatus BillingStatusId { get; set; }
        public string RejectionNote { get; set; }
        public bool IsOffline { get; set; }
        public bool IsActive { get; set; } = true;

        [JsonIgnore, Ignore]
        public DateTime Date => DateTimeHelper.UnixTimeStampToDateTime(ExpenseDate);

        /// <summary>
        /// List selection state that is not stored, and setting it raises no change event.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsChecked { get; set; }

        /// <summary>The list shows " - type" after the client when the entry has a type.</summary>
        [JsonIgnore, Ignore]
        public bool HasAttachedActivity => !string.IsNullOrEmpty(ExpenseTypeName);

        /// <summary>
        /// Only Pending, Rejected and Approved have colours; every other status value is
        /// transparent.
        /// </summary>
        [JsonIgnore, Ignore]
        public Color StatusColor
        {
            get
            {
                switch (ExpenseEntryStatusId)
                {
                    case ExpenseEntryStatus.Pending: return Theme.COLOR_STATUS_PENDING;
                    case ExpenseEntryStatus.Rejected: return Theme.COLOR_STATUS_REJECTED;
                    case ExpenseEntryStatus.Approved: return Theme.COLOR_STATUS_APPROVED;
                    default: return Color.Transparent;
                }
            }
        }
    }

    /// <summary>The service's answer for one entry sent: ErrorId 0 is saved, with its server id.</summary>
    public class ExpenseEntryResponse
    {
        public int ErrorId { get; set; }
        public string ErrorMessage { get; set; }
        public int ExpenseId { get; set; }
        public int ReferenceId { get; set; }
    }

    public class UpdatedExpense
    {
        public int ExpenseId { get; set; }
    }

    /// <summary>A running timer ('Pro' plan).</summary>
    public class ExTimerEntry
    {
        [PrimaryKey]
        public int TimerId { get; set; }
        public int EmployeeId { get; set; }
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        /// <summary>
        /// A DateTime rather than a Unix timestamp like the entries use, with TotalSeconds kept
        /// beside it as a plain count.
        /// </summary>
        public DateTime StartTime { get; set; }
        public int TotalSeconds { get; set; }
        /// <summary>A TimerClockType: active, paused or stopped.</summary>
        public int State { get; set; }
    }

    public class GeoLocationEvent
    {
        public int TimeEntryId { get; set; }
        /// <summary>
        /// Coordinates, accuracy and time are carried as text exactly as given, not as numbers.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string TimerAction { get; set; }
        public string DeviceInfo { get; set; }
        public string LocationType { get; set; }
        public string Accuracy { get; set; }
        public string LocationTime { get; set; }
        public bool DisplayUserNameAsPin { get; set; }
        public string UserName { get; set; }
        public string TimeCardClockType { get; set; }
        public string TimerClockType { get; set; }
        public string AddressLabel { get; set; }
        public string CountryLabel { get; set; }
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        public string DurationLabel { get; set; }
        public string TotalTime { get; set; }
        /// <summary>
        /// Events of the same type nested under this one, forming a tree. The property is null when
        /// the JSON leaves it out.
        /// </summary>
        public List<GeoLocationEvent> SubGeoLocationEvents { get; set; }
    }

    public class GeoLocationEventTimeCard
    {
        public int TimeCardId { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string TimerAction { get; set; }
        public string LocationTime { get; set; }
    }

    public class IntegrationObject
    {
    }

    public class IntegrationStatusObject
    {
    }

    // Request bodies.

    public class SignUpArgs
    {
    }

    public class SignUpClientModel
    {
    }

    public class ChangePasswordArgs
    {
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }

    public class ClientArgs
    {
        public string ClientName { get; set; }
    }

    public class ProjectArgs
    {
        public int ClientId { get; set; }
        public string ProjectName { get; set; }
    }

    public class UserRateArgs
    {
        public decimal Rate { get; set; }
    }

    public class GetTimeOffCodesArgs
    {
        public long LastSyncDate { get; set; }
        /// <summary>
        /// Several employees are carried in this one string, and LastSyncDate is a long like
        /// ApiResponse.ServerTime.
        /// </summary>
        public string EmployeeIds { get; set; }
    }

    public class GetPayrollsArgs
    {
        public long LastSyncDate { get; set; }
        public string EmployeeIds { get; set; }
        public Integration IntegrationType { get; set; }
    }

    public class UpdateTimeEntriesStatusArgs
    {
        public int TimeEntryId { get; set; }
        public string RejectionNote { get; set; }
        public bool IsBreakEntry { get; set; }
    }

    public class UpdateExpenseEntriesStatusArgs
    {
        public List<ExpenseEntryBatchUpdateObjectArg> ExpenseEntries { get; set; }
    }

    public class ActivityArgs
    {
    }

    /// <summary>A new invoice: its client (or MLA project), period, number and the entries it takes.</summary>
    public class InvoiceArgs
    {
        public string InvoiceNo { get; set; }
        public int ClientId { get; set; }
        /// <summary>
        /// Not nullable, unlike Invoice.ProjectId, so an invoice without a project sends 0.
        /// </summary>
        public int ProjectId { get; set; }
        public bool IsMLA { get; set; }
        public long FromDate { get; set; }
        public long ToDate { get; set; }
        public bool AddUnbilledTime { get; set; }
        public bool AddUnbilledExpense { get; set; }
        public InvoiceStatus InvoiceStatus { get; set; }
        public List<TimeEntry> TimeEntries { get; set; }
        public List<ExpenseEntry> ExpenseEntries { get; set; }
    }

    /// <summary>A card payment of an invoice (through Stripe).</summary>
    public class PayForInvoiceArgs
    {
        public int InvoiceId { get; set; }
        public decimal Amount { get; set; }
        public string CardNumber { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string Cvc { get; set; }
    }

    public class SaveStripeInfoArgs
    {
    }

    /// <summary>The firm's timer rounding.</summary>
    public class TimerArgs
    {
        /// <summary>
        /// Rounding is given as two separate whole numbers, hours and minutes.
        /// </summary>
        public int TimerRoundingHours { get; set; }
        public int TimerRoundingMinutes { get; set; }
    }
}
