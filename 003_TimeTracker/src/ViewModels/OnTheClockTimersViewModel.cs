namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The on-the-clock list of active timers (its view: Views/OnTheClockTimersView); its loading,
    /// search and map are written from its view with that screen.
    /// </summary>
    public abstract partial class OnTheClockTimersViewModel : BaseOnTheClockViewModel
    {
    }
}
