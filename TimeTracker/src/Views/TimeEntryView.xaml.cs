/*
 * Time entry page whose XAML is compiled at build time; the constructor loads it and hides the
 * navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeEntryView : ContentPage
    {
        public TimeEntryView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
