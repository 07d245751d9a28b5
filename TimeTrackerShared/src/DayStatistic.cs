/*
 * One calendar day and the tracked time summed for it.
 */
using System;

namespace TimeTracker.Shared
{
    public class DayStatistic
    {
        public DateTime Day { get; set; }
        public TimeSpan ElapsedTime { get; set; }
    }
}
