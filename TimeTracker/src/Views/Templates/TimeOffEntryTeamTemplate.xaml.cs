/*
 * Xamarin.Forms content view whose constructor builds its layout from XAML.
 */
using Xamarin.Forms;

namespace TimeTracker.Views.Templates
{
    public partial class TimeOffEntryTeamTemplate : ContentView
    {
        /// <summary>
        /// InitializeComponent loads the XAML-defined layout.
        /// </summary>
        public TimeOffEntryTeamTemplate() => InitializeComponent();
    }
}
