using System.Collections.Generic;
using System.Linq;

namespace TimeTracker.Models
{
    /// <summary>A group of the invoice list: its heading (Key) and the paid and owing totals of its invoices.</summary>
    public class GroupInvoices<K, T> : List<T>
    {
        public GroupInvoices(IGrouping<K, T> group, decimal totalPaid, decimal totalOwing) : base(group)
        {
            Key = group.Key;
            TotalPaid = totalPaid;
            TotalOwing = totalOwing;
        }

        public K Key { get; }
        public decimal TotalPaid { get; }
        public decimal TotalOwing { get; }
    }

    /// <summary>What a check box's command gets: whether it is now ticked.</summary>
    public class CheckedArgs
    {
        public bool IsChecked { get; set; }
    }
}
