/*
 * Lets a bound list take a whole batch of items with one change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace TimeTracker.Helpers
{
    /// <summary>An ObservableCollection that adds many items with one Reset notification.</summary>
    public class ObservableCollectionExtended<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // Adding to the inner Items list raises no per-item events, so views don't redraw once
            // per item.
            foreach (var item in items)
                Items.Add(item);
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            // Count and the indexer are announced first, then one Reset makes bound views reload
            // the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
