/*
 * Reusable content view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using TimeTracker.ViewModels;

namespace TimeTracker.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeEntryTeamTemplate : ContentView
    {
        public TimeEntryTeamTemplate()
        {
            // Builds the XAML-declared children; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
