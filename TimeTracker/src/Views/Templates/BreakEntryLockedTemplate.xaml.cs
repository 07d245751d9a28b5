/*
 * Code-behind for a content view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BreakEntryLockedTemplate : ContentView
    {
        public BreakEntryLockedTemplate ()
        {
            // Builds the child views declared in the paired XAML markup.
            InitializeComponent ();
        }
    }
}
