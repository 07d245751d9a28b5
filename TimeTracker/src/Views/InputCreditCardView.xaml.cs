/*
 * A card-entry page whose button click starts a card scan on the bound view model, shown without a
 * navigation bar and kept inside the iOS safe area.
 */
using System;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputCreditCardView : ContentPage
    {
        /// <summary>
        /// Expects BindingContext to be an InputCreditCardViewModel when the button is clicked.
        /// </summary>
        private void Handle_Clicked(object sender, EventArgs e)
        {
            (BindingContext as InputCreditCardViewModel).ScanCreditCardAsync();
        }

        public InputCreditCardView()
        {
            // Builds the XAML-declared elements before the page settings below apply.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // Pads the page on iOS so content stays clear of the status bar and screen edges.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
