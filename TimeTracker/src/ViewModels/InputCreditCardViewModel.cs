using System.Threading.Tasks;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The card for paying the invoice chosen in NavigatedParamsService.SelectedInvoice (InputCreditCardView):
    /// number, expiry and CVC are required; the payment is reviewed on the next screen.
    /// </summary>
    public class InputCreditCardViewModel : BaseViewModel
    {
        public string CardNumber { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string CVC { get; set; }

        /// <summary>Reading the card with the camera needs the device's card scanner, which this app has none of.</summary>
        public Task ScanCreditCardAsync()
        {
            ShowMessagePopupAsync(Res.Res.Expense_NoCameraAvaialble);
            return Task.CompletedTask;
        }

        public async Task NextAsync()
        {
            if (string.IsNullOrWhiteSpace(CardNumber) || ExpiryMonth == 0 || ExpiryYear == 0 || string.IsNullOrWhiteSpace(CVC))
            {
                ShowMessagePopupAsync(Res.Res.AddProject_FieldCannotBeEmpty);
                return;
            }
            await _navigationService.For<ReviewPaymentInfoViewModel>()
                .WithParam(x => x.CardNumber, CardNumber)
                .WithParam(x => x.ExpiryMonth, ExpiryMonth)
                .WithParam(x => x.ExpiryYear, ExpiryYear)
                .WithParam(x => x.CVC, CVC)
                .Navigate(true);
        }
    }
}
