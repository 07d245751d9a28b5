/*
 * Code-behind for a XAML page that builds its compiled layout and hides its navigation chrome.
 */
using Caliburn.Micro;
using TimeTracker.Services;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebugLogView : ContentPage
    {
        public DebugLogView()
        {
            InitializeComponent();
            // These attached settings only take effect while a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
