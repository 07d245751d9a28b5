/*
 * Builds a page from its XAML with no navigation bar or back button, kept inside the iOS safe
 * area.
 */
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class ReviewPaymentInfoView : ContentPage
    {
        public ReviewPaymentInfoView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // Without a navigation bar, content could otherwise extend under the iOS status bar
            // and notch.
            this.On<iOS>().SetUseSafeArea(true);
        }
    }
}
