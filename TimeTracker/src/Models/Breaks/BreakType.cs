/*
 * Break kinds numbered from 0, so Manual is the default.
 */
namespace TimeTracker.Models.Breaks
{
    public enum BreakType
    {
        Manual,
        Automatic,
        AutomaticManual
    }
}
