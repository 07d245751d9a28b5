/*
 * Builds a page from its XAML markup, shown with no navigation bar or back button and kept within
 * the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseBreakView : ContentPage
    {
        public ChooseBreakView()
        {
            InitializeComponent();
            InitializeComponent();

            // These settings only take effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // Keeps content clear of the notch and home indicator on iOS.
            On<iOS>().SetUseSafeArea(true);            
        }
    }
}
