/*
 * Loads the page's compiled XAML layout, hides the navigation bar and back button when pushed
 * inside a NavigationPage, and keeps content within the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDetailsView : ContentPage
    {
        public InvoiceDetailsView()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // The iOS-specific setting pads content clear of the notch and home indicator; other
            // platforms ignore it.
            this.On<iOS>().SetUseSafeArea(true);
        }
    }
}
