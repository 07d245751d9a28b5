using System.Collections.Generic;
using Newtonsoft.Json;
using TimeTracker.API;
using Xamarin.Forms;

namespace TimeTracker.Models
{
    /// <summary>An employee's time card of today as the On the Clock list shows it; Status is a TimeCardClockType (ClockIn, BreakIn) or 0 when clocked out.</summary>
    public class OnTheClockEmployee
    {
        public int EmployeeId { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public string TotalTime { get; set; }
        public string DurationLabel { get; set; }
        public string GeolocationSetting { get; set; }
        public List<GeoLocationEvent> GeoLocationEvents { get; set; }
        public List<OnTheClockEntry> Entries { get; set; }
    }

    /// <summary>The list's group of one employee: the header shows the employee, the rows the segments.</summary>
    public class OnTheClockGroup : List<OnTheClockEntry>
    {
        public OnTheClockGroup(OnTheClockEmployee employee) : base(employee.Entries ?? new List<OnTheClockEntry>())
        {
            Employee = employee;
        }

        public OnTheClockEmployee Employee { get; }
        public string Name => Employee.Name;
        public string TotalTime => Employee.TotalTime;
        public string DurationLabel => Employee.DurationLabel;
        public Color StatusColor => OnTheClockColors.Of(Employee.Status);
        public Color TotalTimeTextColor => StatusColor;
        public Color BackgroundColor => Color.White;
        public string StateIcon => Employee.Status == 1 ? "ic_clocked_in" : Employee.Status == 2 ? "ic_on_break" : "ic_clocked_out";
    }

    /// <summary>One segment (work or break) of an employee's time card.</summary>
    public class OnTheClockEntry
    {
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        public string TotalTime { get; set; }
        public string DurationLabel { get; set; }
        public bool IsDurationEntry { get; set; }
    }

    /// <summary>One timer of an employee (or, IsNoTimers, an employee without timers); TimerClockType as in the enum.</summary>
    public class OnTheClockTimer
    {
        public int EmployeeId { get; set; }
        public int TimerId { get; set; }
        public string Name { get; set; }
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        public string TotalTime { get; set; }
        public string DurationLabel { get; set; }
        public int TimerClockType { get; set; }
        public bool IsNoTimers { get; set; }
        public string GeolocationSetting { get; set; }
        public List<GeoLocationEvent> GeoLocationEvents { get; set; }

        [JsonIgnore]
        public Color StatusColor => OnTheClockColors.Of(TimerClockType);
        [JsonIgnore]
        public Color TotalTimeTextColor => StatusColor == Color.White ? Color.Black : StatusColor;
        [JsonIgnore]
        public Color BackgroundColor => IsNoTimers ? Color.FromHex("#F2F2F2") : Color.White;
    }

    public static class OnTheClockColors
    {
        /// <summary>Green for clocked in or an active timer, orange for a break or a paused timer, red for stopped or clocked out.</summary>
        public static Color Of(int type) =>
            type == 1 ? Theme.COLOR_BUTTON_GREEN : type == 2 ? Theme.COLOR_BUTTON_ORANGE : type == 3 || type == 0 ? Theme.COLOR_BUTTON_RED : Color.White;
    }
}
