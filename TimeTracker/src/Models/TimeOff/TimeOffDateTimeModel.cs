/*
 * Holds one time-off date and time and decides whether to show a warning. The warning shows when
 * the chosen weekday is one the user has off.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace TimeTracker.Models.TimeOff
{

    [AddINotifyPropertyChangedInterface]
    public class TimeOffDateTimeModel
    {
        public DateTime Date { get; set; }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public bool IsAllowEdit { get; set; }

        public List<DayOfWeek> DaysOfWeekOffList { get; set; }

        public string DayOfWeekErrorText => $"You cannot make a time off entry for a {Date.DayOfWeek}";

        /// <summary>
        /// All four must hold. For example, a set Saturday date, a list containing Saturday and
        /// editing allowed show "You cannot make a time off entry for a Saturday".
        /// </summary>
        public bool IsVisibleErrorTimeOffDateTimeLabel => Date > DateTime.MinValue
                                                          && DaysOfWeekOffList != null 
                                                          && DaysOfWeekOffList.Contains(Date.DayOfWeek)
                                                          && IsAllowEdit;
    }
}
