/*
 * Code-behind for a compiled XAML content view whose layout comes from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BreakEntryLockedTeamTemplate : ContentView
	{
		public BreakEntryLockedTeamTemplate()
		{
            // Builds the XAML-declared elements; without this call the view stays empty.
            InitializeComponent();
        }
	}
}
