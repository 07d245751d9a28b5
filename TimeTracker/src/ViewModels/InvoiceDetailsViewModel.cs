/*
 * Shows one invoice as a PDF fetched from the service and offers status change, deletion, email
 * and card payment. Activation takes the invoice from the shared navigation parameters and
 * downloads the PDF only when that invoice differs from the one shown, writing it to a temp file
 * for the web view. A status change or deletion calls the service, syncs the local data and
 * publishes DataSyncedMessage so other lists reload. After a status change the invoice is read
 * back from the cache and the shared selection updated before the PDF is fetched again.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of an invoice: the one in NavigatedParamsService.SelectedInvoice (its view: Views/InvoiceDetailsView).
    /// It shows the invoice's PDF from the service; a pre-bill can be finalized, a finalized one
    /// unfinalized or paid by card; one without payments deleted.
    /// </summary>
    public partial class InvoiceDetailsViewModel : BaseViewModel
    {
        /// <summary>Opened right after creating it: going back skips the create screen.</summary>
        public bool IsNewInvoice { get; set; }

        /// <summary>
        /// Taken from the shared selection and replaced after each status change.
        /// </summary>
        public Invoice Invoice { get; private set; }

        /// <summary>The invoice's PDF, saved as a file, for the page's PDF view.</summary>
        public string PdfPath { get; private set; }

        public WebViewSource PdfSource { get; private set; }

        /// <summary>
        /// Requires a firm that manages invoices and nothing paid yet; with no invoice loaded, the
        /// comparison is false.
        /// </summary>
        public bool AllowDelete => Settings.FirmModel.FirmResponse.IsManageInvoice && Invoice?.PaidAmount == 0;

        /// <summary>
        /// Payment is offered only on a finalized invoice with something still owed.
        /// </summary>
        public bool AllowPayment => Settings.FirmModel.FirmResponse.IsManageInvoice && Invoice?.IsFinalized == true && !Invoice.IsFullyPaid;

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // The create screen sits just below this page; removing it makes going back skip it.
            // The flag is cleared so later activations, such as returning from the card screen,
            // remove nothing more.
            if (IsNewInvoice)
            {
                ((TimeTrackerNavigationPageAdapter)_navigationService).RemovePrevPage();
                IsNewInvoice = false;
            }
            // Coming back from another screen reactivates this page; the PDF is refetched only
            // when the selected invoice has changed.
            if (Invoice == null || Invoice.InvoiceId != _navParamsService.SelectedInvoice.InvoiceId)
            {
                Invoice = _navParamsService.SelectedInvoice;
                await LoadPdfAsync();
            }
        }

        private async Task LoadPdfAsync()
        {
            ShowBusy(Res.Res.Common_Loading);
            var response = await _apiClient.GetInvoicePdfAsync(Invoice.InvoiceId);
            HideBusy();
            // With no PDF bytes, the message falls back to Error, and the earlier path and source
            // are kept.
            if (response.InvoicePdf == null)
            {
                ShowMessagePopupAsync(response.MessageError ?? response.Error);
                return;
            }
            // The file name comes from the invoice id, so reopening the same invoice overwrites
            // the same temp file.
            PdfPath = Path.Combine(Path.GetTempPath(), "Invoice" + Invoice.InvoiceId + ".pdf");
            File.WriteAllBytes(PdfPath, response.InvoicePdf);
            // The web view loads the local file through its file URI.
            PdfSource = new UrlWebViewSource { Url = new Uri(PdfPath).AbsoluteUri };
        }

        /// <summary>Finalizes a pre-bill, or takes a finalized invoice back to pre-bill.</summary>
        public async Task ChangeStatusAsync()
        {
            if (!ConnectivityHelper.HasConnection())
            {
                ShowMessagePopupAsync(string.Format(Res.Res.Common_InternetConnectionRequiredMessageInvoice, Environment.NewLine));
                return;
            }
            ShowBusy(Res.Res.Common_UpdatingEntries);
            // One action toggles the status: a finalized invoice is unfinalized, and a pre-bill is
            // finalized.
            var response = Invoice.IsFinalized
                ? await _apiClient.UnfinalizeInvoiceInvoiceAsync(Invoice.InvoiceId)
                : await _apiClient.FinalizeInvoiceInvoiceAsync(Invoice.InvoiceId);
            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError);
                return;
            }
            // SyncAsync also hides the busy indicator.
            await SyncAsync();
            // If the cache does not hold the invoice after the sync, the old object is kept.
            Invoice = _dataService.GetInvoiceById(Invoice.InvoiceId) ?? Invoice;
            // Updates the shared selection so that other screens reading it see the new status.
            _navParamsService.SelectedInvoice = Invoice;
            await LoadPdfAsync();
        }

        public async Task DeleteAsync()
        {
            if (!ConnectivityHelper.HasConnection())
            {
                ShowMessagePopupAsync(string.Format(Res.Res.Common_InternetConnectionRequiredMessageInvoice, Environment.NewLine));
                return;
            }
            ShowBusy(Res.Res.InvoiceDetails_Removing);
            var response = await _apiClient.DeleteInvoiceAsync(Invoice.InvoiceId);
            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError);
                return;
            }
            await SyncAsync();
            ShowToastMessage(Res.Res.InvoiceDetails_InvoiceDeletedSuccessfully, ToastStatus.Success);
            // Leaves the screen of the deleted invoice.
            GoBack();
        }

        public async Task SendInvoiceByEmailAsync()
        {
            try
            {
                // The subject carries the invoice number. The body holds the client, the amount
                // with two decimals and group separators, and the firm's currency.
                await EmailHelper.SendEmail(Res.Res.Invoices_Invoices + " #" + Invoice.InvoiceNo,
                    Invoice.ClientName + ": " + Invoice.InvoiceAmount.ToString("N2") + " " + Settings.FirmModel.FirmResponse.CurrencyName, false, null);
            }
            catch (Exception ex)
            {
                ShowMessagePopupAsync(ex.Message);
            }
        }

        /// <summary>Card payment of what is owed: the card is entered on the next screen.</summary>
        public void ProcessPayment()
        {
            if (Invoice.IsFullyPaid)
            {
                ShowMessagePopupAsync(Res.Res.InvoiceDetails_InvoiceAlreadyPaidInFull);
                return;
            }
            // No parameter is passed; the card screen works from the shared selected invoice.
            _navigationService.For<InputCreditCardViewModel>().Navigate(true);
        }

        /// <summary>The list of invoices follows the service's change.</summary>
        private async Task SyncAsync()
        {
            var error = await _dataService.SyncAsync();
            HideBusy();
            if (!string.IsNullOrEmpty(error))
                ShowMessagePopupAsync(error);
            // Published even when the sync reported an error, so listeners reload whatever is
            // cached.
            await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
        }
    }
}
