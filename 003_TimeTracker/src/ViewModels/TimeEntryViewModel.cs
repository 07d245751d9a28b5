namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of a time entry (its view: Views/TimeEntryView). Here only what the screens that open it set;
    /// the rest is written from its view with that screen.
    /// </summary>
    public partial class TimeEntryViewModel : BaseViewModel
    {
        public bool IsAddingToInvoiceMode { get; set; }
    }
}
