/*
 * Describes one time card row. Fody's PropertyChanged weaving adds change notification to its
 * auto-properties. DateTime.MinValue in End marks an entry that is still running. While that
 * holds, the edit buttons show, the end reads "Now" and the total reads "Ongoing".
 */
using System;
using PropertyChanged;

namespace TimeTracker.Models
{
    [AddINotifyPropertyChangedInterface]
    public class TimeCardItem
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public int TotalHours { get; set; }

        public int TotalMinutes { get; set; }

        public string Name { get; set; }

        public string SubName { get; set; }

        public string Description { get; set; }

        public bool IsClocking { get; set; }

        public int TimeEntryId { get; set; }

        public bool IsPaid { get; set; }

        public bool IsBreak { get; set; }

        public bool IsDurationEntry { get; set; }

        public bool HideDeliver { get; set; }

        /// <summary>
        /// True only while the entry has no end time.
        /// </summary>
        public bool IsButtonsVisible => End == DateTime.MinValue;

        public string EndForDisplay
        {
            get
            {
                // "h:mmtt" gives a 12-hour time with no leading zero, so 14:05 shows as "2:05PM"
                // under a culture that uses those designators.
                var result = End != DateTime.MinValue ? End.ToString("h:mmtt") : "Now";

                return result;
            }
        }

        public string StartForDisplay
        {
            get
            {
                var result = Start != DateTime.MinValue ? Start.ToString("h:mmtt") : string.Empty;

                return result;
            }
        }

        public string TotalForDisplay
        {
            get
            {
                // The total comes from the stored hour and minute fields and is not computed from
                // Start and End. With 2 and 5 it shows "2h 5m".
                var result = End == DateTime.MinValue ? "Ongoing" : $"{TotalHours}h {TotalMinutes}m";

                return result;
            }
        }
    }
}
