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

        public static DateTime GetNowDateTime(bool local)
        {
            return local ? DateTime.Now : DateTime.UtcNow;
        }
    }
}
