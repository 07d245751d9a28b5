/*
 * Builds the page from its XAML, hides the navigation bar and back button, and keeps content
 * inside the iOS safe area.
 */
using TimeTracker;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class AddProjectView : ContentPage
    {
        public AddProjectView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // With the navigation bar hidden, this keeps content from sitting under the iOS status
            // bar.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }
    }
}
