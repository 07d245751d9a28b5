/*
 * Sets up the break page with no navigation bar or back button, and on iOS keeps its content
 * inside the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class BreakView : ContentPage
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BreakView()
        {
            InitializeComponent();
            InitializeComponent();
            // Both are attached properties read by the hosting NavigationPage, so they take effect
            // only when this page is pushed inside one.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // With the navigation bar hidden, safe-area padding keeps the content clear of the iOS
            // status bar, notch and home indicator.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        #endregion        
    }
}
