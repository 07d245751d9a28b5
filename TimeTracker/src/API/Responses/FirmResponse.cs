/*
 * Carries a firm's settings as the API returns them: permission and feature flags, display
 * formats, labels, payment and Sage Intacct options, and integrations. Every member is a plain
 * settable property except ClientProjectLabel, which is worked out on each read from the labels
 * and Settings.IsBilling.
 */
using System.Collections.Generic;
using TimeTracker.Models;

namespace TimeTracker.API.Responses
{
    public class FirmResponse : ApiResponse
    {
        public bool IsCreateClient { get; set; }
        public bool IsCreateProject { get; set; }
        public bool IsViewInvoice { get; set; }
        public bool IsManageInvoice { get; set; }
        public bool IsCustomInvoiceNo { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsManager { get; set; }
        public bool IsPayroll { get; set; }
        public bool IsClass { get; set; }
        public bool IsLocation { get; set; }
        public bool IsShowRate { get; set; }
        public bool IsTimeEntryApprovalProcess { get; set; }
        public bool IsExpenseEntryApprovalProcess { get; set; }
        public bool IsOverrideRateEnabled { get; set; }
        public bool IsBillableDefault { get; set; }
        public bool IsOvertimeEnabled { get; set; }
        public bool IsMilitaryTime { get; set; }
        public bool IsConcurrentTimersAllowed { get; set; }

        /// <summary>
        /// Rounding is held as separate whole hour and minute counts rather than as a TimeSpan.
        /// </summary>
        public int TimerRoundingHours { get; set; }
        public int TimerRoundingMinutes { get; set; }
        /// <summary>
        /// A string code rather than an enum; GeolocationSetting in the models holds string
        /// constants of the same type that can be compared with it.
        /// </summary>
        public string GeoLocationSetting { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// Both TimeZone and TimeZoneInfo are strings here;
        /// IPlatformService.GetTimeZoneFromSerializedString is the declared way to turn a
        /// serialized string into a TimeZoneInfo object.
        /// </summary>
        public string TimeZoneInfo { get; set; }
        public string DateFormat { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencySymbol { get; set; }
        public string ClientLabel { get; set; }
        public string ProjectLabel { get; set; }
        public bool IsCreateTimeEntryForTeam { get; set; }
        public bool IsTimeCardEnabled { get; set; }
        public bool IsTimeOffEnabled { get; set; }
        public bool IsManualEntryLocked { get; set; }
        public string PaymentGateway { get; set; }
        public string StripeAccountId { get; set; }
        public string StripePublishableKey { get; set; }
        public bool IsAutoFileActivityDesc { get; set; }
        public SageIntacctTask SageIntacctTask { get; set; }
        public bool SageIntacctClass { get; set; }
        public bool SageIntacctLocation { get; set; }
        public bool SageIntacctDepartment { get; set; }
        public bool IsBillableLock { get; set; }
        public bool IsBillableTypeLock { get; set; }
        /// <summary>
        /// SageIntacctValue starts at 1, so any of these three properties left at the default 0
        /// holds no named value.
        /// </summary>
        public SageIntacctValue SageIntacctClient { get; set; }
        public SageIntacctValue SageIntacctProject { get; set; }
        public SageIntacctValue SageIntacctActivity { get; set; }

        /// <summary>
        /// With Settings.IsBilling true, ClientLabel "Client" and ProjectLabel "Project" give
        /// "Client - Project"; otherwise the result is ClientLabel alone. It has no setter.
        /// </summary>
        public string ClientProjectLabel => Settings.IsBilling ? $"{ClientLabel} - {ProjectLabel}" : ClientLabel;
        public string UserLabel { get; set; }
        public string ActivityLabel { get; set; }
        public bool IsTimeEntryAutoQueue { get; set; }
        public bool IsExpenseEntryAutoQueue { get; set; }
        /// <summary>
        /// A plain int, not an enum, so this type does not limit which values are allowed.
        /// </summary>
        public int EmployeeNameDisplay { get; set; }
        public string Hotkey { get; set; }
        public int TimeEntryDescriptionLength { get; set; }
        public List<IntegrationObject> Integrations { get; set; }
        public bool IsFCLinked { get; set; }
    }
}
