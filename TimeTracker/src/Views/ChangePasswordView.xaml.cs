/*
 * Builds a Xamarin.Forms page from its compiled XAML, then hides the page's navigation bar and
 * back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

using TimeTracker.Helpers;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordView : ContentPage
	{
		public ChangePasswordView ()
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);

            NavigationPage.SetHasBackButton(this, false);
            // Keeps content inside the iOS safe area, clear of the notch and status bar; other
            // platforms ignore this setting.
            On<iOS>().SetUseSafeArea(true);

        }
    }
}
