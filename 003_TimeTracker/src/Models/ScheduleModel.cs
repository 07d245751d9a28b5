namespace TimeTracker.Models
{
    /// <summary>One scheduled shift.</summary>
    public class ScheduleModel
    {
    }
}
