/*
 * Content page that hides its navigation bar and back button, keeps iOS content inside the safe
 * area, and ignores the hardware back button.
 */
using Caliburn.Micro;
using Rg.Plugins.Popup.Services;
using TimeTracker.Controls;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ContentPage = Xamarin.Forms.ContentPage;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class FirmSelectView : ContentPage
    {
        public FirmSelectView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // With no navigation bar, the safe area keeps iOS content clear of the status bar.
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so this page is not popped.
            return true;
        }
    }
}
