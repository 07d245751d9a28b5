/*
 * Code-behind for a flyout page that chooses its split layout from the device idiom, suppresses
 * back-navigation chrome, and lets callers show or hide the named leftBanner element.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class MasterView : FlyoutPage
    {
        public MasterView()
        {
            InitializeComponent();

            // Phones split the flyout only in portrait, while every other idiom keeps it split in
            // both orientations.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FlyoutLayoutBehavior = FlyoutLayoutBehavior.SplitOnPortrait;
            }
            else
            {
                FlyoutLayoutBehavior = FlyoutLayoutBehavior.Split;
            }

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        public void HideLeftBanner()
        {
            leftBanner.IsVisible = false;
        }

        public void ShowLeftBanner()
        {
            leftBanner.IsVisible = true;
        }
    }
}
