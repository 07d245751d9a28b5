namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of an invoice: the one in NavigatedParamsService.SelectedInvoice (its view: Views/InvoiceDetailsView). Here only what the screens that open it set;
    /// the rest is written from its view with that screen.
    /// </summary>
    public partial class InvoiceDetailsViewModel : BaseViewModel
    {
        public bool IsNewInvoice { get; set; }
    }
}
