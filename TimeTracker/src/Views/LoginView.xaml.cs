/*
 * Code-behind of the login page: loads its XAML, then hides the navigation bar.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
