/*
 * Shows a page the user cannot leave: the constructor hides the navigation bar and back button,
 * appearing disables the flyout swipe gesture, and the hardware back press is swallowed.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using FlyoutPage = Xamarin.Forms.FlyoutPage;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppView : ContentPage
    {
        public UpdateAppView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            On<iOS>().SetUseSafeArea(true);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only applies when the root page is a flyout; the gesture is not re-enabled anywhere
            // in this page.
            if (Application.Current.MainPage is FlyoutPage fp)
            {
                fp.IsGestureEnabled = false;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
