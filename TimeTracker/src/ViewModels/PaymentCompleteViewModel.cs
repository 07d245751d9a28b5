using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>The paid invoice (PaymentCompleteView): a receipt by e-mail, or back to the invoices.</summary>
    public class PaymentCompleteViewModel : BaseViewModel
    {
        public async Task EmailReceiptAsync()
        {
            var invoice = _navParamsService.SelectedInvoice;
            try
            {
                await EmailHelper.SendEmail(Res.Res.PaymentComplete_PaymentComplete + " #" + invoice.InvoiceNo, Res.Res.PaymentComplete_SuccessPaymentComplete, false, null);
            }
            catch (Exception ex)
            {
                ShowMessagePopupAsync(ex.Message);
            }
        }

        /// <summary>Back to the screen the menu opened (the invoices), which shows the payment.</summary>
        public async Task GoDashboardAsync()
        {
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            await ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.PopToRootAsync();
        }
    }
}
