/*
 * Formats spans as hours:minutes and dates with a culture fallback; every statistics total is
 * returned in the span format.
 */
using System;
using System.Globalization;

namespace TimeTracker.Shared
{
    public class DateTimeUtility
    {
        public static string ConvertTimeSpanToString(TimeSpan timespan)
        {
            // Days fold into hours, so 1 day 2 h 5 min gives 26:05; seconds are truncated.
            return string.Format("{0}:{1}", (timespan.Days * 24 + timespan.Hours).ToString("00"), timespan.Minutes.ToString("00"));
        }

        public static string ConvertDateToString(DateTime date, string format)
        {
            try
            {
                return date.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return date.ToString(format, CultureInfo.InvariantCulture);
            }
        }
    }
}
