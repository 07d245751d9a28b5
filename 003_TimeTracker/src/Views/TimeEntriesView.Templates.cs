using TimeTracker.Views.Templates;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    /// <summary>
    /// The fields the page's code sets and the template loaders it names: each loader makes a cell
    /// of its entry template (Views/Templates); cg, the day's header, is built in TimeEntriesView.DayHeader.
    /// </summary>
    public partial class TimeEntriesView
    {
        private TimeEntriesView ManageTimeEntriesPage;
        private ProgressBar progress;

        private abstract class EntryTemplateLoader
        {
            internal TimeEntriesView root;
            internal object[] parentValues;

            protected abstract View CreateView();

            internal object LoadDataTemplate() => new ViewCell { View = CreateView() };
        }

        private sealed class bu : EntryTemplateLoader { protected override View CreateView() => new BreakEntryLockedTeamTemplate(); }
        private sealed class bv : EntryTemplateLoader { protected override View CreateView() => new BreakEntryLockedTemplate(); }
        private sealed class bw : EntryTemplateLoader { protected override View CreateView() => new BreakEntryTeamTemplate(); }
        private sealed class bx : EntryTemplateLoader { protected override View CreateView() => new BreakEntryTemplate(); }
        private sealed class bz : EntryTemplateLoader { protected override View CreateView() => new TimeEntryLockedTeamTemplate(); }
        private sealed class cb : EntryTemplateLoader { protected override View CreateView() => new TimeEntryLockedTemplate(); }
        private sealed class cc : EntryTemplateLoader { protected override View CreateView() => new TimeEntryTeamTemplate(); }
        private sealed class cd : EntryTemplateLoader { protected override View CreateView() => new TimeEntryTemplate(); }
        private sealed class ce : EntryTemplateLoader { protected override View CreateView() => new TimeOffEntryTeamTemplate(); }
        private sealed class cf : EntryTemplateLoader { protected override View CreateView() => new TimeOffEntryTemplate(); }

        private sealed partial class cg
        {
            internal TimeEntriesView root;
            internal object[] parentValues;
        }
    }
}
