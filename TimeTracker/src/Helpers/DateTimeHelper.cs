using System;

namespace TimeTracker.Helpers
{
    public static class DateTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>The service sends dates as Unix seconds; the date is kept as sent (UTC), so it does not move a day.</summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return Epoch.AddSeconds(unixTimeStamp);
        }

        /// <summary>Unix seconds of the date as it stands (the inverse of UnixTimeStampToDateTime).</summary>
        public static long DateTimeToUnixTimestamp(this DateTime dateTime)
        {
            return (long)(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) - Epoch).TotalSeconds;
        }

        public static DateTime GetNowDateTime(bool local)
        {
            return local ? DateTime.Now : DateTime.UtcNow;
        }
    }
}
