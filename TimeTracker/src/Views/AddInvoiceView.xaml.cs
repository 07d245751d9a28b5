using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class AddInvoiceView : ContentPage
    {
        public AddInvoiceView()
        {
            InitializeComponent();
            // The page draws its own header.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
