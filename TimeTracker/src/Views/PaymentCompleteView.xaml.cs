/*
 * Sets up a XAML-compiled page that hides the navigation bar and back button and, on iOS, keeps
 * its content within the safe area.
 */
using TimeTracker.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentCompleteView : ContentPage
    {
        public PaymentCompleteView()
        {
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // Without the navigation bar, this keeps content clear of the iOS status bar and
            // notch.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
