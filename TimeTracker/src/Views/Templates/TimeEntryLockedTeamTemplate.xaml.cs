/*
 * Code-behind for a compiled XAML view whose layout comes entirely from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TimeTracker.Controls;

namespace TimeTracker.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeEntryLockedTeamTemplate : ContentView
	{
		public TimeEntryLockedTeamTemplate ()
		{
			// Builds the controls declared in markup; without this call the view renders empty.
			InitializeComponent();
		}
	}
}
