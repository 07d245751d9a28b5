/*
 * Lists the records DebugLogHelper reads and clears the stored log together with the shown list.
 * Each activation empties Records and then inserts every record at index 0, which reverses the
 * read order, so the last record read is shown first.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.Helpers;

namespace TimeTracker.ViewModels
{
    /// <summary>The app's error log (what is reported to the error log service), newest first, and its clearing.</summary>
    public class DebugLogViewModel : BaseViewModel
    {
        public ObservableCollection<string> Records { get; } = new ObservableCollection<string>();

        public DebugLogViewModel()
        {
            PageTitle = "Debug";
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            Records.Clear();
            foreach (var record in DebugLogHelper.Read())
                Records.Insert(0, record);
        }

        public void ClearLog()
        {
            DebugLogHelper.Clear();
            Records.Clear();
        }
    }
}
