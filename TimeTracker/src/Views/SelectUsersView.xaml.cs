/*
 * Sets up a content page loaded from XAML, hiding its navigation bar and back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace TimeTracker.Views
{
    public partial class SelectUsersView : ContentPage
    {
        public SelectUsersView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // With no navigation bar above it, iOS safe-area insets keep the content clear of the
            // status bar.
            iOSPage.SetUseSafeArea(On<iOS>(), true);

        }
    }
}
