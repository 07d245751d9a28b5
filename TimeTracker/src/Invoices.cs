namespace TimeTracker
{
    /// <summary>
    /// Starts at 1; 0 is not a valid billable type.
    /// </summary>
    public enum BillableType
    {
        Hourly = 1,
        FlatFee = 2,
        Contingency = 3
    }
}

namespace TimeTracker.Models
{
    public enum InvoiceStatus
    {
        PreBill = 1,
        Finalized = 2,
        // A new invoice that is not a pre-bill is created finalized, open for payment.
        OpenInvoice = Finalized
    }
}
