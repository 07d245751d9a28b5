/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in XAML.
 */
namespace TimeTracker.Views.Templates
{
    using Xamarin.Forms;

    public partial class TimeEntryTemplate : ContentView
    {
        public TimeEntryTemplate()
        {
            // Builds the XAML-declared content.
            InitializeComponent();
        }
    }
}
