/*
 * Makes a time-off code usable as a picker entry, carrying its paid, accrual and available-hours
 * settings.
 */
using System;
using TimeTracker.API;

namespace TimeTracker.Models.TimeOff
{
    public class TimeOffCode : PickerItem
    {
        public int TimeOffCodeId { get; set; }

        public string TimeOffCodeName { get; set; }

        public bool IsPaid { get; set; }

        public bool IsAllowOutAccrual { get; set; }

        public string AvailableHours { get; set; }

        public DateTime AccrualDate { get; set; }

        public bool IsTrackAccruals { get; set; }


        /// <summary>
        /// The picker shows the code's own name.
        /// </summary>
        public override string Name => TimeOffCodeName;
    }
}
