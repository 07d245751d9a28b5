namespace TimeTracker.Models.Jobsite
{
    /// <summary>A job site offered in the schedule's filters.</summary>
    public class JobsiteAll
    {
    }
}
