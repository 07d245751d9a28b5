namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of an expense entry (its view: Views/ExpenseView). Here only what the screens that open it set;
    /// the rest is written from its view with that screen.
    /// </summary>
    public partial class ExpenseViewModel : BaseViewModel
    {
        public bool IsAddingToInvoiceMode { get; set; }
    }
}
