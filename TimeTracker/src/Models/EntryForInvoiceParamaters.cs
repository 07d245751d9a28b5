using System;
using TimeTracker.API;

namespace TimeTracker.Models
{
    /// <summary>The period and client a new entry made from the invoice screen belongs to.</summary>
    public class EntryForInvoiceParamaters
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public ClientProject Client { get; set; }
    }
}
