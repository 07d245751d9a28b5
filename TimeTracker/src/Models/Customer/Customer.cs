namespace TimeTracker.Models.Customer
{
    /// <summary>The customer a schedule's job belongs to.</summary>
    public class Customer
    {
    }
}
