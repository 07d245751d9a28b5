namespace timetracker.Data;

/// <summary>
/// One user's working-time settings; unsaved defaults are an 8-hour day from Monday to Friday.
/// </summary>
public class AppSettings
{
    public int Id { get; set; }
    public int UserId { get; set; }

    public double DailyTargetHours { get; set; } = 8;
    public int MinimumBreakMinutes { get; set; } = 30;
    public int VacationDaysPerYear { get; set; } = 30;

    public bool WorkMonday { get; set; } = true;
    public bool WorkTuesday { get; set; } = true;
    public bool WorkWednesday { get; set; } = true;
    public bool WorkThursday { get; set; } = true;
    public bool WorkFriday { get; set; } = true;
    public bool WorkSaturday { get; set; }
    public bool WorkSunday { get; set; }

    /// <summary>
    /// State code as the holiday API gives it in "counties", e.g. "DE-BY"; null means nationwide
    /// holidays only.
    /// </summary>
    public string? GermanState { get; set; }

    public DateOnly? FlexTimeStartDate { get; set; }
    public double FlexTimeStartingBalanceHours { get; set; }

    public bool IsWorkDay(DayOfWeek day) => day switch
    {
        DayOfWeek.Monday => WorkMonday,
        DayOfWeek.Tuesday => WorkTuesday,
        DayOfWeek.Wednesday => WorkWednesday,
        DayOfWeek.Thursday => WorkThursday,
        DayOfWeek.Friday => WorkFriday,
        DayOfWeek.Saturday => WorkSaturday,
        _ => WorkSunday,
    };
}
