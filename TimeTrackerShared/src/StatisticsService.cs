/*
 * Computes per-item time totals for this week, last week, each day of this week and arbitrary
 * ranges, returned as hours:minutes strings, hour counts or DayStatistic lists. The public methods
 * walk item.Sessions, pick sessions by their Start (the range methods also check the end date),
 * and count a session with no End up to now, so repeated calls on a running item give growing
 * results. Weeks start on Monday at midnight, as found by GetThisWeekMonday. Because Item.Save
 * splits sessions at midnight, counting by Start puts each stored piece on the day it ran.
 */
using System;
using System.Collections.ObjectModel;

namespace TimeTracker.Shared
{
    public class StatisticsService
    {
        public static string GetThisWeekTotalWorkTime(Item item)
        {
            TimeSpan totalTime = new TimeSpan();
            DateTime startDate = GetThisWeekMonday();

            // Only a lower bound applies: sessions starting from this Monday midnight onward
            // count, whatever their date.
            foreach (var session in item.Sessions)
            {
                // Add track time
                if (session.Start >= startDate)
                {
                    var time = new TimeSpan();

                    if (session.End != null)
                    {
                        time = session.End.Value - session.Start;
                    }
                    else
                    {
                        // A running session contributes its time so far.
                        time = DateTime.Now - session.Start;
                    }

                    totalTime = totalTime.Add(time);
                }
            }

            return DateTimeUtility.ConvertTimeSpanToString(totalTime);
        }

        public static string GetLastWeekTotalWorkTime(Item item)
        {
            TimeSpan totalTime = new TimeSpan();

            DateTime startDateOfTrackedTimeToCount = GetThisWeekMonday();
            // Seven days before this Monday; counted sessions start within [that day, this
            // Monday), so a Sunday 23:00 start belongs to last week.
            DateTime endDateOfTrackedTimeToCount = startDateOfTrackedTimeToCount.AddDays(-7);

            foreach (var session in item.Sessions)
            {
                // Add track time
                if (session.Start >= endDateOfTrackedTimeToCount && session.Start < startDateOfTrackedTimeToCount)
                {
                    var time = new TimeSpan();

                    if (session.End != null)
                    {
                        time = session.End.Value - session.Start;
                    }
                    else
                    {
                        time = DateTime.Now - session.Start;
                    }

                    totalTime = totalTime.Add(time);
                }
            }

            return DateTimeUtility.ConvertTimeSpanToString(totalTime);
        }

        public static Collection<string> GetThisWeekWorkTimeByDay(Item item)
        {
            Collection<string> thisWeekWorkTimeByDay = new Collection<string>();
            // Seven passes, Monday to Sunday; each sums sessions whose Start falls on that date,
            // so index 0 is Monday and days still ahead read 00:00.
            DateTime startDateOfTrackedTimeToCount = GetThisWeekMonday();

            // Go thru the week
            for (int i = 0; i <= 6; i++)
            {
                TimeSpan totalTime = new TimeSpan();
                foreach (var session in item.Sessions)
                {
                    // Add track time
                    if (session.Start.Date == startDateOfTrackedTimeToCount.Date)
                    {
                        var time = new TimeSpan();

                        if (session.End != null)
                        {
                            time = session.End.Value - session.Start;
                        }
                        else
                        {
                            time = DateTime.Now - session.Start;
                        }

                        totalTime = totalTime.Add(time);
                    }
                }

                // Each pass rescans all sessions, so the cost is seven times the session count.
                startDateOfTrackedTimeToCount = startDateOfTrackedTimeToCount.AddDays(1);
                thisWeekWorkTimeByDay.Add(DateTimeUtility.ConvertTimeSpanToString(totalTime));
            }

            return thisWeekWorkTimeByDay;
        }

        private static DateTime GetThisWeekMonday()
        {
            var date = DateTime.Today;
            // Maps today to the Monday of its week, e.g. Thursday goes back 3 days and Sunday 6,
            // so Sunday belongs to the week that began six days earlier.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return DateTime.Today.Date;
                case DayOfWeek.Tuesday:
                    return DateTime.Today.AddDays(-1).Date;
                case DayOfWeek.Wednesday:
                    return DateTime.Today.AddDays(-2).Date;
                case DayOfWeek.Thursday:
                    return DateTime.Today.AddDays(-3).Date;
                case DayOfWeek.Friday:
                    return DateTime.Today.AddDays(-4).Date;
                case DayOfWeek.Saturday:
                    return DateTime.Today.AddDays(-5).Date;
                case DayOfWeek.Sunday:
                    return DateTime.Today.AddDays(-6).Date;
                // Not reached for the seven DayOfWeek values; falls back to today.
                default:
                    return DateTime.Today.Date;
            }
        }

        /// <summary>
        /// Counts sessions starting on or after startDate whose end date (a running one's start
        /// date) is on or before endDate; running ones count up to now. Result is in hours, so 90
        /// minutes gives 1.5.
        /// </summary>
        public static double GetTotalHour(Item item, DateTime startDate, DateTime endDate)
        {
            TimeSpan totalTime = new TimeSpan();

            foreach (var session in item.Sessions)
            {
                // endDate is compared with the session's end date, so passing Wednesday midnight
                // still includes sessions ending any time on Wednesday; a session started at or
                // after startDate but ending after endDate is left out entirely, not cut.
                if (session != null && session.Start >= startDate && (session.End ?? session.Start).Date <= endDate)
                {
                    // Add track time
                    var time = new TimeSpan();

                    if (session.End != null)
                    {
                        time = session.End.Value - session.Start;
                    }
                    else
                    {
                        time = DateTime.Now - session.Start;
                    }

                    totalTime = totalTime.Add(time);
                }

            }

            return totalTime.TotalHours;
        }

        public static Collection<DayStatistic> GetTaskStatisticByDay(Item item, DateTime dateTime1, DateTime dateTime2)
        {
            var dayStatistics = new Collection<DayStatistic>();
            DateTime startDateOfTrackedTimeToCount = dateTime1;
            // Each window runs from a day's start value to the same time next day, so a dateTime1
            // with a time of day shifts every window and each Day by it; midnight values align
            // them with calendar days.
            DateTime endDateOfTrackedTimeToCount = dateTime1.AddDays(1);

            // Go thru each day of the range
            var value = (dateTime2 - dateTime1).TotalDays;
            // The day count is the whole number of days between the dates plus one: Monday to
            // Wednesday midnight gives 2, so three entries; 2.5 days still gives three; a
            // dateTime2 before dateTime1 gives an empty list.
            for (int i = 0; i <= value; i++)
            {
                var dayStatistic = new DayStatistic();
                dayStatistic.Day = startDateOfTrackedTimeToCount;
                TimeSpan totalTime = new TimeSpan();
                foreach (var session in item.Sessions)
                {
                    // Sessions that start on this day or later and end before the next day count;
                    // a running session counts on the day it started.
                    if (session != null && session.Start >= startDateOfTrackedTimeToCount && (session.End ?? session.Start).Date < endDateOfTrackedTimeToCount)
                    {
                        // Add track time
                        var time = new TimeSpan();

                        if (session.End != null)
                        {
                            time = session.End.Value - session.Start;
                        }
                        else
                        {
                            time = DateTime.Now - session.Start;
                        }

                        totalTime = totalTime.Add(time);
                    }
                }

                dayStatistic.ElapsedTime = totalTime;
                startDateOfTrackedTimeToCount = startDateOfTrackedTimeToCount.AddDays(1);
                // Both bounds move together, so consecutive windows touch without overlapping.
                endDateOfTrackedTimeToCount = startDateOfTrackedTimeToCount.AddDays(1);
                dayStatistics.Add(dayStatistic);
            }

            return dayStatistics;
        }
    }
}
