/*
 * Arguments for setting one status on the time-off entries named in the TimeOffIds string,
 * together with a rejection text.
 */
namespace TimeTracker.Models.TimeOff
{
    public class UpdateStatusesForTimeOffEntriesParams
    {
        public string TimeOffIds { get; set; }
        public EntryStatus Status { get; set; }
        public string RejectDescription { get; set; }
    }
}
