/*
 * Numeric codes for firm status, employee type, toast messages and batch actions on entries.
 */
using System.Collections.Generic;

namespace TimeTracker.API
{
    public enum FirmStatus
    {
        /// <summary>
        /// Numbering starts at 1, so Cancelled is 6 and a default value of 0 matches no member.
        /// </summary>
        Trial = 1,
        Active,
        Hold,
        Inactive,
        TrialExpired,
        Cancelled,
    }

    public enum EmployeeType
    {
        Employee = 1,
        Vendor
    }

    public enum ToastStatus
    {
        Default,
        Success,
        Error,
        DeletedEntry,
        SubmittedEntry,
        RevertedEntry,
        RejectedEntry,
        ApprovedEntry
    }

    public enum BatchStatus
    {
        Submit = 1,
        UnSubmit,
        Revert,
        Reject,
        Approve,
        ApproveAll,
        Queue,
        UnQueue,
        ReQueue,
        Delete
    }
}
