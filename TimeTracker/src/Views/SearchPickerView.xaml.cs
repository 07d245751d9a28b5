/*
 * Page whose constructor loads the compiled XAML, then shows it without navigation bar or back
 * button, padded to the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPickerView : ContentPage
	{
		public SearchPickerView()
		{
			InitializeComponent ();

			// With no navigation bar above it, this padding keeps content from sitting under the
			// iOS status bar.
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			NavigationPage.SetHasNavigationBar (this, false);
			NavigationPage.SetHasBackButton (this, false);
		}
	}
}
