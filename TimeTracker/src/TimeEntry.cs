/*
 * Entry statuses with AllOrDefault as 0, and Sage Intacct field modes.
 */
namespace TimeTracker
{
    public enum EntryStatus
    {
        AllOrDefault,
        Pending,
        Submitted,
        Rejected,
        Approved,
        Canceled
    }
}

namespace TimeTracker.Models
{
    public enum SageIntacctValue
    {
        /// <summary>
        /// Starts at 1, unlike SageIntacctTask where Hide is 0.
        /// </summary>
        NotMandatory = 1,
        Mandatory
    }

    public enum SageIntacctTask
    {
        Hide = 0,
        Show,
        Mandatory
    }
}
