using Xamarin.Forms;

namespace TimeTracker.Views.Templates
{
    /// <summary>
    /// Team mates break entries.
    /// </summary>
    public partial class BreakEntryTeamTemplate : ContentView
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TimeTracker.Views.Templates.BreakEntryTeamTemplate"/> class.
        /// </summary>
        public BreakEntryTeamTemplate()
        {
            // Loads the XAML, which needs an inverseBoolConverter resource defined in an ancestor
            // or application resources.
            InitializeComponent();
        }

        #endregion
    }
}
