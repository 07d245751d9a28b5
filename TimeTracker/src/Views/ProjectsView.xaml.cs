/*
 * Builds the projects page from its compiled XAML, then hides the navigation bar and back button
 * and keeps content inside the iOS safe area.
 */
using Caliburn.Micro;
using Rg.Plugins.Popup.Pages;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectsView : ContentPage
    {
        public ProjectsView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // This platform-specific setting only takes effect when the app runs on iOS.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
