/*
 * Shows the selected invoice with an editable amount and card details, and charges the card
 * through the API. PayAsync checks the amount and the connection, sends the charge, then syncs
 * local data and opens the payment-complete page.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;
using TimeTracker.Helpers;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The payment before it is made (ReviewPaymentInfoView): the invoice's amounts, the amount to pay
    /// (at first what is owed) and the card; Pay charges the card through the service (Stripe).
    /// </summary>
    public class ReviewPaymentInfoViewModel : BaseViewModel
    {
        public string CardNumber { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string CVC { get; set; }

        public Invoice Invoice { get; private set; }

        /// <summary>The amount to pay, as typed.</summary>
        public string OwingAmount { get; set; }

        /// <summary>
        /// The month is padded to two digits and the year is not: month 3 and year 27 give "03/27".
        /// </summary>
        public string DateString => ExpiryMonth.ToString("00") + "/" + ExpiryYear;

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Invoice is only loaded on the first activation, so coming back to this page keeps an
            // amount already typed.
            if (Invoice == null)
            {
                Invoice = _navParamsService.SelectedInvoice;
                OwingAmount = Invoice.OwingAmount.ToString("0.00", CultureInfo.InvariantCulture);
            }
            return base.OnActivateAsync(cancellationToken);
        }

        public async Task PayAsync()
        {
            // A comma becomes a dot, so "12,50" reads as 12.50. "1,234.56" becomes "1.234.56",
            // which fails to parse and leaves amount at 0, and the next check rejects that.
            decimal.TryParse(OwingAmount?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            if (amount <= 0)
            {
                ShowMessagePopupAsync(Res.Res.ReviewPaymentInfo_AmountPayNotBeZero);
                return;
            }
            // Paying the whole balance is allowed; only more than OwingAmount is refused.
            if (amount > Invoice.OwingAmount)
            {
                ShowMessagePopupAsync(Res.Res.ReviewPaymentInfo_AmountPayBalanceDue);
                return;
            }
            if (!ConnectivityHelper.HasConnection())
            {
                ShowMessagePopupAsync(string.Format(Res.Res.Common_InternetConnectionRequiredMessageInvoice, Environment.NewLine));
                return;
            }
            ShowBusy(Res.Res.InvoiceDetails_ConnectingToStripe);
            var response = await _apiClient.PayForInvoiceAsync(new PayForInvoiceArgs
            {
                InvoiceId = Invoice.InvoiceId,
                Amount = amount,
                CardNumber = CardNumber,
                ExpiryMonth = ExpiryMonth,
                ExpiryYear = ExpiryYear,
                Cvc = CVC,
            });
            HideBusy();
            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError);
                return;
            }
            // Local data is synced before the receipt page opens.
            await _dataService.SyncAsync();
            await _navigationService.For<PaymentCompleteViewModel>().Navigate(true);
        }
    }
}
