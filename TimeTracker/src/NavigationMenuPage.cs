/*
 * Pages reachable from the navigation menu, numbered from 0 in declaration order, so inserting a
 * member in the middle shifts the number of every member after it.
 */
namespace TimeTracker
{
    public enum NavigationMenuPage
    {
        Dashboard,
        TrackTime,
        ManageMyTimeEntries,
        ManageTeamTimeEntries,
        Expense,
        ManageMyExpenses,
        ManageTeamExpenses,
        Invoices,
        Projects,
        Settings,
        Subscription,
        Help,
        Chatbot,
        Logout,
        SwitchFirm,
        Debug,
        Ifttt,
        TimeCard,
        OnTheClock,
        OnTheClockTimers,
        Schedule,
        TimeOff,
        ActiveClockTimers,
        ActiveTimeEntries
    }
}
