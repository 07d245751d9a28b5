using Xamarin.Forms;

namespace TimeTracker.Views
{
    /// <summary>The page's constructor, the named elements its code sets, and the loader of its item template (built in TimeOffView.EntryRow).</summary>
    public partial class TimeOffView
    {
        private TimeOffView page;
        private ListView list;

        public TimeOffView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private sealed class ItemTemplateLoader
        {
            internal TimeOffView root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
