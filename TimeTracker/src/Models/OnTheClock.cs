/*
 * String codes for geolocation actions and settings, plus enums for sorting the on-the-clock list
 * and for clock and timer kinds.
 */
namespace TimeTracker.Models
{
    public static class GeolocationAction
    {
        /// <summary>
        /// These are const, so their values are embedded at compile time into any code that
        /// references them.
        /// </summary>
        public const string Start = "ST";
        public const string Stop = "SP";
        public const string Pause = "PS";
        public const string Resume = "RS";
        public const string ClockIn = "CI";
        public const string ClockOut = "CO";
        public const string BreakIn = "BI";
        public const string BreakOut = "BO";
        public const string SwitchProject = "SM";
        public const string AutoBreak = "AB";
        public const string AutoClockIn = "AC";
        public const string ManualEntry = "ME";
        public const string AutomaticUpdate = "AU";
        public const string LostConnection = "LL";
    }

    /// <summary>
    /// String constants of the same type as FirmResponse.GeoLocationSetting.
    /// </summary>
    public static class GeolocationSetting
    {
        public const string On = "Y";
        public const string Off = "N";
        public const string Required = "M";
    }

    public enum OnTheClockSortBy
    {
        Status,
        TotalTime,
        LastName,
        ClockInTime,
        Date,
        ClientProject
    }

    public enum TimeCardClockType
    {
        /// <summary>
        /// Starts at 1, so a default of 0 matches no member; TimerClockType below does the same.
        /// </summary>
        ClockIn = 1,
        BreakIn,
        TimeEntry,
        BreakEntry
    }

    public enum TimerClockType
    {
        ActiveTimer = 1,
        PausedTimer,
        StoppedTimer,
        NoTimers,
    }
}
