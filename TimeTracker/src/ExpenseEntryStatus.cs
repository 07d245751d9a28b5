/*
 * Expense statuses; Rejected = 3 and Approved = 4 match the EntryStatus numbers.
 */
namespace TimeTracker
{
    public enum ExpenseEntryStatus
    {
        All,
        Pending,
        Rejected = 3,
        Approved
    }
}
