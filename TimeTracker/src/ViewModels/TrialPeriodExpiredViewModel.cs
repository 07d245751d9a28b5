using Caliburn.Micro;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The screen ApiClient opens when the service answers that the trial period has expired;
    /// NavigatedParamsService.IsTrialPeriodExpired is set before it opens.
    /// </summary>
    public class TrialPeriodExpiredViewModel : Screen
    {
    }
}
