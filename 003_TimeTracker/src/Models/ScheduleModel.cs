using System;
using Xamarin.Forms;

namespace TimeTracker.Models
{
    /// <summary>One scheduled shift, as the schedule screens and the shift card show it.</summary>
    public class ScheduleModel
    {
        public int EmployeeId { get; set; }
        public string ClientProjectName { get; set; }
        public DateTime ShiftFrom { get; set; }
        public string DurationLabel { get; set; }
        public bool IsDurationMoreThanDay { get; set; }
        public string ShiftTitleForMonthTab { get; set; }
        public bool IsTempItem { get; set; }
        public Color ScheduleColor { get; set; }
        public Color ScheduleBorderColor { get; set; }
        public Color ScheduleTextColor { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness DayItemMargin { get; set; }
    }
}
