using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class AddClientProjectView : ContentPage
    {
        public AddClientProjectView()
        {
            InitializeComponent();
            // The page draws its own header.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
