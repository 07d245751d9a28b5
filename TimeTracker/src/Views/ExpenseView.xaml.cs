/*
 * Builds the page from its XAML markup, then shows it without navigation bar or back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class ExpenseView : ContentPage
    {
        public ExpenseView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // On iOS, pads the content clear of the notch and status bar, since no navigation bar
            // covers the top edge.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
