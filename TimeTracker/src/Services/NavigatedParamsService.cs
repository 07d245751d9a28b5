/*
 * Holds plain get/set values that one screen sets for the screen it navigates to. Nothing here
 * clears them, so each value stays until a caller overwrites it.
 */
using System.Collections.Generic;
using TimeTracker.API;
using TimeTracker.Models;
using TimeTracker.Models.TimeOff;

namespace TimeTracker.Services
{
    /// <summary>Values one screen leaves for the next one it navigates to (one instance, from IoC).</summary>
    public class NavigatedParamsService
    {
        public bool IsTrialPeriodExpired { get; set; }
        public bool IsInSearchPickerView { get; set; }
        public bool CreatePreBillInvoice { get; set; }
        public Invoice SelectedInvoice { get; set; }
        /// <summary>
        /// Null means none were passed, while an empty list means the selection is empty.
        /// </summary>
        public List<int> SelectedEmployeesId { get; set; }
        public List<TimeOffCode> TimeOffCodes { get; set; }
        public List<GeoLocationEvent> GeoLocations { get; set; }
        public ScheduleModel SelectedShift { get; set; }
        public EntryForInvoiceParamaters NewEntryForInvoiceParameters { get; set; }
    }
}
