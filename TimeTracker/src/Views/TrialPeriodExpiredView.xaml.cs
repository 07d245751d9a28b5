using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class TrialPeriodExpiredView : ContentPage
    {
        public TrialPeriodExpiredView()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>The expired trial is not left by going back.</summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
