namespace TimeTracker
{
    /// <summary>One day of a time-off request on the time-off screen: date, hours and minutes (and the
    /// day-of-week check) of TimeOffDateTimeModel, and the saved entry it edits (TimeOffId, 0 for a new day).</summary>
    public class TimeOffDetailModel : Models.TimeOff.TimeOffDateTimeModel
    {
        public int TimeOffId { get; set; }
    }
}
