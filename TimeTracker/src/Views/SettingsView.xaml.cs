/*
 * Code-behind of the settings page: loads its XAML, then hides the navigation bar.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class SettingsView : ContentPage
    {
        public SettingsView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
