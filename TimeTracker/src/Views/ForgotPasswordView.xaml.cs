/*
 * Sets up a page whose layout comes from XAML, shows no navigation bar or back button, and keeps
 * its content inside the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class ForgotPasswordView : ContentPage
    {
        public ForgotPasswordView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // Only applies on iOS, where it keeps the content clear of the status bar and notch.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
