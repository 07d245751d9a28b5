/*
 * Sets up a compiled-XAML Xamarin.Forms page with no navigation bar or back button, and keeps its
 * iOS content inside the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShiftInfoView : ContentPage
    {
        public ShiftInfoView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // With the bar hidden, safe-area padding keeps content clear of the iOS status bar and
            // notch.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
