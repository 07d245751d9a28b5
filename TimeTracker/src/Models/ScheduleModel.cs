using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TimeTracker.Models
{
    /// <summary>One scheduled shift, as the schedule screens and the shift card show it.</summary>
    public class ScheduleModel
    {
        public int ScheduleId { get; set; }
        public int EmployeeId { get; set; }
        public string Title { get; set; }
        public int ScheduleColorId { get; set; }
        public string ClientProjectName { get; set; }
        public DateTime ShiftFrom { get; set; }
        public DateTime ShiftTo { get; set; }
        public string DurationLabel { get; set; }
        public bool IsDurationMoreThanDay { get; set; }
        public string ShiftTitleForMonthTab { get; set; }
        public bool IsTempItem { get; set; }
        [JsonIgnore]
        public Color ScheduleColor { get; set; }
        [JsonIgnore]
        public Color ScheduleBorderColor { get; set; }
        [JsonIgnore]
        public Color ScheduleTextColor { get; set; }
        [JsonIgnore]
        public CornerRadius CornerRadius { get; set; }
        [JsonIgnore]
        public Thickness DayItemMargin { get; set; }

        // A row of the month list: the date boxes of the shift's start and end, the start's on a day's first shift only.
        public string NameOfStartDay { get; set; }
        public int StartDay { get; set; }
        public string NameOfEndDay { get; set; }
        public int EndDay { get; set; }
        public bool IsNotFirstSchedulePerDay { get; set; }
        [JsonIgnore]
        public Color DateBackgroundColor { get; set; }
        [JsonIgnore]
        public Color DateTextColor { get; set; }
        public int ShiftInfoRowSpan { get; set; }
        [JsonIgnore]
        public LayoutOptions ShiftInfoVerticalOptions { get; set; }
    }
}
