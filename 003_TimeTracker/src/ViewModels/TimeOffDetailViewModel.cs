namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen of a time-off entry for the employees and codes SelectUsersViewModel leaves in
    /// NavigatedParamsService (its view: Views/TimeOffDetailView); written from its view with that screen.
    /// </summary>
    public partial class TimeOffDetailViewModel : BaseViewModel
    {
    }
}
