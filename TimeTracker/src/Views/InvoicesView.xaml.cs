/*
 * Builds the invoices page by loading its XAML, installing code-built list templates, then hiding
 * the navigation bar and back button and keeping content within the iOS safe area.
 */
using TimeTracker.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    public partial class InvoicesView : ContentPage
    {
        public InvoicesView()
        {
            InitializeComponent();
            // The list's day headings and rows are built in code (InvoicesView.DayHeader and .InvoiceRow).
            SetGroupHeaderTemplate();
            SetItemTemplate();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // Affects only iOS: with the navigation bar hidden, this pads content clear of the
            // notch and home indicator.
            this.On<iOS>().SetUseSafeArea(true);
        }
    }
}
