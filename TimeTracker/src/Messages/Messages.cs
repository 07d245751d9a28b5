/*
 * Message types that parts of the app publish to each other. Each carries only values set in its
 * constructor and readable afterwards, and the two empty classes signal by their type alone.
 */
using System;
using TimeTracker.API;

namespace TimeTracker.Messages
{
    /// <summary>Published after a sync has committed new data.</summary>
    public class DataSyncedMessage
    {
    }

    /// <summary>Published when loading in the background has finished.</summary>
    public class BackgroundLoadingCompleted
    {
    }

    /// <summary>
    /// Carries the tapped day and two flags set by the sender: whether the schedule month tab mode
    /// applies and whether the tap was a long press.
    /// </summary>
    public class CalendarDayTappedMessage
    {
        public CalendarDayTappedMessage(DateTime date, bool scheduleMonthTabMode, bool isLongPress)
        {
            Date = date;
            ScheduleMonthTabMode = scheduleMonthTabMode;
            IsLongPress = isLongPress;
        }

        public DateTime Date { get; }
        public bool ScheduleMonthTabMode { get; }
        public bool IsLongPress { get; }
    }

    /// <summary>The item picked in a search picker, or a client just created.</summary>
    public class ItemSelectedFromPickerMessage
    {
        /// <summary>
        /// Item is typed object, so each receiver casts it to the type it expects.
        /// </summary>
        public ItemSelectedFromPickerMessage(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    /// <summary>
    /// Carries the navigation menu page that was navigated to.
    /// </summary>
    public class PageNavigatedMessage
    {
        public PageNavigatedMessage(NavigationMenuPage page)
        {
            Page = page;
        }

        public NavigationMenuPage Page { get; }
    }

    /// <summary>
    /// Carries the new time entry to be added to an invoice.
    /// </summary>
    public class AddedTimeEntryToInvoiceMessage
    {
        public AddedTimeEntryToInvoiceMessage(TimeEntry newTimeEntry)
        {
            NewTimeEntry = newTimeEntry;
        }

        public TimeEntry NewTimeEntry { get; }
    }

    /// <summary>
    /// Carries the new expense entry to be added to an invoice.
    /// </summary>
    public class AddedExpenseEntryToInvoiceMessage
    {
        public AddedExpenseEntryToInvoiceMessage(ExpenseEntry newExpenseEntry)
        {
            NewExpenseEntry = newExpenseEntry;
        }

        public ExpenseEntry NewExpenseEntry { get; }
    }
}
