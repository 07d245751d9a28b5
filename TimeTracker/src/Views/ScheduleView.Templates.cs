using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Controls;

namespace TimeTracker.Views
{
    public partial class ScheduleView
    {
        /// <summary>The month shows the app's DayView in month-schedule mode; the month list its day headers and shift rows.</summary>
        private void InitializeTemplates()
        {
            calendar.DayTemplate = new DataTemplate(() => new DayView { ScheduleMonthTabMode = true });
            var loader = new ShiftRowLoader { parentValues = new object[] { monthList, page } };
            monthList.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            monthList.ItemTemplate = new DataTemplate(loader.LoadDataTemplate);
        }

        /// <summary>An employee's day in a week row: the day cell with its shifts.</summary>
        private DataTemplate CreateEventTemplate() => new DataTemplate(CreateMonthDayCell);

        /// <summary>A shift inside a month day cell: its tag.</summary>
        private object CreateMonthDayEventView() => CreateMonthShiftTemplate().CreateContent();

        private sealed partial class ShiftRowLoader
        {
            internal object[] parentValues;
        }
    }
}
