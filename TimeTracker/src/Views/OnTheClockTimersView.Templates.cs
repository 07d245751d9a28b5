using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class OnTheClockTimersView
    {
        /// <summary>Builds a sort option row (CreateSortByItemTemplate) for the page.</summary>
        private sealed class SortItemTemplateLoader
        {
            internal object[] parentValues;
            internal OnTheClockTimersView root;

            internal object LoadDataTemplate() => root.CreateSortByItemTemplate().CreateContent();
        }

        /// <summary>Builds a timer row (LoadTimerCellTemplate) for the page.</summary>
        private sealed class EntryTemplateLoader
        {
            internal object[] parentValues;
            internal OnTheClockTimersView root;

            internal object LoadDataTemplate() => root.LoadTimerCellTemplate();
        }

        /// <summary>A timer row swiped open shows its View Map button.</summary>
        private object LoadTimerContextTemplate() => CreateViewMapButtonTemplate().CreateContent();
    }
}
