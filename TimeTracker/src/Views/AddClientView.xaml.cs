/*
 * Loads the page's XAML layout, hides the navigation bar and back button when shown in a
 * navigation stack, and keeps content inside the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class AddClientView : ContentPage
    {
        public AddClientView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
