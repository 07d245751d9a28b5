/*
 * Entry and billing kinds; UnBilled is 0 and so the default.
 */
namespace TimeTracker
{
    public enum TimeEntryType
    {
        Standard,
        OverTime
    }

    public enum BillingStatus
    {
        UnBilled = 0,
        PreBill = 1,
        Billed = 2
    }
}
