/*
 * Every loader here turns one template view from Views/Templates into a new ViewCell each time its
 * LoadDataTemplate runs, so the subclasses differ only in which view they create. Break and time
 * entries each come in plain, team, locked and locked-team variants; time-off entries come only in
 * plain and team variants. The root and parentValues fields are set by whoever creates a loader.
 */
using TimeTracker.Views.Templates;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    /// <summary>
    /// The fields the page's code sets and the template loaders it names: each loader makes a cell
    /// of its entry template (Views/Templates); DayHeaderLoader, the day's header, is built in TimeEntriesView.DayHeader.
    /// </summary>
    public partial class TimeEntriesView
    {
        /// <summary>
        /// Typed as the page class itself; this file only declares it.
        /// </summary>
        private TimeEntriesView ManageTimeEntriesPage;
        private ProgressBar progress;

        /// <summary>
        /// CreateView is called anew for each cell, so no two cells ever share a view instance.
        /// </summary>
        private abstract class EntryTemplateLoader
        {
            internal TimeEntriesView root;
            internal object[] parentValues;

            protected abstract View CreateView();

            /// <summary>
            /// Wrapping the view in a ViewCell makes the template yield a Cell rather than a bare
            /// View.
            /// </summary>
            internal object LoadDataTemplate() => new ViewCell { View = CreateView() };
        }

        /// <summary>
        /// The subclasses below only choose the view; the ViewCell wrapping stays in the base
        /// class.
        /// </summary>
        private sealed class BreakEntryLockedTeamLoader : EntryTemplateLoader { protected override View CreateView() => new BreakEntryLockedTeamTemplate(); }
        private sealed class BreakEntryLockedLoader : EntryTemplateLoader { protected override View CreateView() => new BreakEntryLockedTemplate(); }
        private sealed class BreakEntryTeamLoader : EntryTemplateLoader { protected override View CreateView() => new BreakEntryTeamTemplate(); }
        private sealed class BreakEntryLoader : EntryTemplateLoader { protected override View CreateView() => new BreakEntryTemplate(); }
        private sealed class TimeEntryLockedTeamLoader : EntryTemplateLoader { protected override View CreateView() => new TimeEntryLockedTeamTemplate(); }
        private sealed class TimeEntryLockedLoader : EntryTemplateLoader { protected override View CreateView() => new TimeEntryLockedTemplate(); }
        private sealed class TimeEntryTeamLoader : EntryTemplateLoader { protected override View CreateView() => new TimeEntryTeamTemplate(); }
        private sealed class TimeEntryLoader : EntryTemplateLoader { protected override View CreateView() => new TimeEntryTemplate(); }
        private sealed class TimeOffEntryTeamLoader : EntryTemplateLoader { protected override View CreateView() => new TimeOffEntryTeamTemplate(); }
        private sealed class TimeOffEntryLoader : EntryTemplateLoader { protected override View CreateView() => new TimeOffEntryTemplate(); }

        private sealed partial class DayHeaderLoader
        {
            internal TimeEntriesView root;
            internal object[] parentValues;
        }
    }
}
