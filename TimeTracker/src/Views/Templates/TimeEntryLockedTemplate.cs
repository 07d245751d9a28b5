/*
 * Xamarin.Forms view whose whole layout comes from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views.Templates
{
    public partial class TimeEntryLockedTemplate : ContentView
    {
        public TimeEntryLockedTemplate()
        {
            // Builds the XAML-declared child elements, which are null until this runs.
            InitializeComponent();
        }
    }
}
