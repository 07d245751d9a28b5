/*
 * Code-behind for a weekly time-tracking page that shows one Monday-to-Sunday week for the
 * signed-in user and saves each edit as soon as it happens. OnInitializedAsync reads the numeric
 * user id from the NameIdentifier claim and loads the user's settings before the first LoadWeek,
 * because LoadWeek and the labels read _settings. LoadWeek merges the stored rows into seven DayVm
 * entries and builds the header labels. Each day edit goes through SaveDay, which upserts the day,
 * refreshes the total overtime and rebuilds the labels. Week navigation only moves _monday by
 * seven days and reloads the week.
 */
using System.Globalization;
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;
using timetracker.Data;

namespace timetracker.Components.Pages;

public partial class Home
{
    // ── Injects ───────────────────────────────────────────────────────────────
    [Inject] private AuthenticationStateProvider AuthStateProvider { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private HolidayService HolidayService { get; set; } = null!;
    [Inject] private TimetrackerService TrackerService { get; set; } = null!;

    // ── State ─────────────────────────────────────────────────────────────────
    private bool _loading = true;
    private List<DayVm> _days = new();
    private AppSettings _settings = new();
    private string _weekLabel = "";
    private string _weekSubLabel = "";
    private Dictionary<DateOnly, string> _holidays = new();
    private int _holidayYear = -1;

    /// <summary>
    /// Week number under the de-DE calendar, with weeks starting Monday and week 1 being the first
    /// week with four days in the new year; it is 0 while _monday is still default.
    /// </summary>
    private int _kw
    {   get
    {  return _monday == default ? 0 :
    _deCulture.Calendar.GetWeekOfYear(_monday.ToDateTime(TimeOnly.MinValue),
                                    CalendarWeekRule.FirstFourDayWeek,
                                    DayOfWeek.Monday);
    }
    }

    private int _userId;
    private DateOnly _monday;
    private static readonly System.Globalization.CultureInfo _deCulture = new("de-DE");
    private bool IsCurrentWeek
        => _monday == GetMonday(DateOnly.FromDateTime(DateTime.Today));
    /// <summary>
    /// Comes from the service, and is refreshed on start and after every save but not when the user
    /// switches weeks.
    /// </summary>
    private TimeSpan _totalOvertime;

    // ── Lifecycle ─────────────────────────────────────────────────────────────
    protected override async Task OnInitializedAsync()
    {
        var authState = await AuthStateProvider.GetAuthenticationStateAsync();
        var claim = authState.User.FindFirst(ClaimTypes.NameIdentifier);
        // Without the claim, nothing is loaded and _loading stays true.
        if (claim is null) return;

        // Throws if the claim value is not an integer.
        _userId = int.Parse(claim.Value);
        _monday = GetMonday(DateOnly.FromDateTime(DateTime.Today));

        _settings = await TrackerService.GetSettingsAsync(_userId);
        await LoadWeek();
        _totalOvertime =await TrackerService.GetTotalOvertimeAsync(_userId, _settings);
        _loading = false;

    }

    /// <summary>
    /// Holidays are looked up by the Monday's year and by _settings.GermanState, so settings must
    /// already be loaded.
    /// </summary>
    private async Task LoadWeek()
    {
        // The holiday table is cached and only reloaded when the Monday's year differs from the
        // cached year. A week reaching into the next year also gets that year's holidays added.
        if (_monday.Year != _holidayYear)
        {
            var list = await HolidayService.GetHolidaysAsync(_monday.Year, _settings.GermanState);
            _holidays = list.ToDictionary(h => h.Date, h => h.Name);
            _holidayYear = _monday.Year;
        }
        // For a Monday in late December, the Sunday falls in the next year, so that year's
        // holidays are merged into the dictionary while _holidayYear stays at the Monday's year.
        var sundayYear = _monday.AddDays(6).Year;
        if (sundayYear != _monday.Year && !_holidays.Keys.Any(d => d.Year == sundayYear))
        {
            foreach (var h in await HolidayService.GetHolidaysAsync(sundayYear, _settings.GermanState))
                _holidays[h.Date] = h.Name;
        }
        var dbDays = await TrackerService.GetWeekAsync(_userId, _monday);
        // Always exactly seven entries; a date with no stored row gets Id 0 and the current user
        // id, and if several rows share a date, the first one wins.
        _days = Enumerable.Range(0, 7)
            .Select(i =>
            {
                var date = _monday.AddDays(i);
                return DayVm.From(dbDays.FirstOrDefault(d => d.Date == date), date, _userId);
            })
            .ToList();
        BuildWeekLabels();
    }

    private void BuildWeekLabels()
    {
        var sunday = _monday.AddDays(6);
        int weekOfYear = _deCulture.Calendar.GetWeekOfYear(
        _monday.ToDateTime(TimeOnly.MinValue),
        CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        _weekLabel = $"KW {weekOfYear}  ·  {_monday.ToString("dd. MMM", _deCulture)} – {sunday.ToString("dd. MMM yyyy", _deCulture)}";
        // Counts any day with a start or an end, weekends included, while total counts only the
        // days that the settings mark as work days. For example, three filled days in a five-day
        // week give "3 von 5 Arbeitstagen erfasst".
        int filled = _days.Count(d => d.Start.HasValue || d.End.HasValue);
        int total = _days.Count(d => _settings.IsWorkDay(d.Date.DayOfWeek));
        _weekSubLabel = filled == 0
            ? "Noch keine Einträge diese Woche"
            : $"{filled} von {total} Arbeitstagen erfasst";
    }

    // ── Navigation ────────────────────────────────────────────────────────────
    private async Task PrevWeek() { _monday = _monday.AddDays(-7); await LoadWeek(); }
    private async Task NextWeek() { _monday = _monday.AddDays(7); await LoadWeek(); }
    private async Task GoToCurrentWeek() { _monday = GetMonday(DateOnly.FromDateTime(DateTime.Today)); await LoadWeek(); }

    /// <summary>
    /// Sunday has DayOfWeek 0, so diff is (0 - 1 + 7) % 7 = 6; for Wednesday (3), diff is 2.
    /// </summary>
    private static DateOnly GetMonday(DateOnly date)
    {
        int diff = ((int)date.DayOfWeek - 1 + 7) % 7;
        return date.AddDays(-diff);
    }

    // ── ViewModels ────────────────────────────────────────────────────────────

    private sealed class DayVm
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public DateOnly Date { get; set; }
        public TimeSpan? Start { get; set; }
        public TimeSpan? End { get; set; }
        public List<BreakVm> Breaks { get; set; } = new();

        // Computed — all breaks included
        public TimeSpan? GrossWork
            => Start.HasValue && End.HasValue && End > Start
                ? End.Value - Start.Value
                : null;
        /// <summary>
        /// Only breaks with a valid Duration count; a half-filled break adds nothing.
        /// </summary>
        public TimeSpan TotalBreakTime
            => Breaks.Where(b => b.Duration.HasValue)
                     .Aggregate(TimeSpan.Zero, (s, b) => s + b.Duration!.Value);
        /// <summary>
        /// Gross minus all breaks, which goes negative if the breaks exceed the gross time;
        /// 08:00–16:30 with a 0:30 break gives 8:00.
        /// </summary>
        public TimeSpan? NetWork
            => GrossWork.HasValue ? GrossWork.Value - TotalBreakTime : null;

        public static DayVm From(WorkDay? wd, DateOnly date, int userId) => new()
        {
            Id = wd?.Id ?? 0,
            UserId = wd?.UserId ?? userId,
            Date = date,
            Start = wd?.StartTime?.ToTimeSpan(),
            End = wd?.EndTime?.ToTimeSpan(),
            Breaks = wd?.Breaks.Select(b => new BreakVm
            {
                Id = b.Id,
                Start = b.StartTime?.ToTimeSpan(),
                End = b.EndTime?.ToTimeSpan(),
            }).ToList() ?? new(),
        };

        /// <summary>
        /// Maps back to the entity shape for the upsert, carrying the break ids so that existing
        /// break rows keep their identity.
        /// </summary>
        public WorkDay ToWorkDay() => new()
        {
            Id = Id,
            UserId = UserId,
            Date = Date,
            StartTime = Start.HasValue ? TimeOnly.FromTimeSpan(Start.Value) : null,
            EndTime = End.HasValue ? TimeOnly.FromTimeSpan(End.Value) : null,
            Breaks = Breaks.Select(b => new BreakEntry
            {
                Id = b.Id,
                StartTime = b.Start.HasValue ? TimeOnly.FromTimeSpan(b.Start.Value) : null,
                EndTime = b.End.HasValue ? TimeOnly.FromTimeSpan(b.End.Value) : null,
            }).ToList(),
        };
    }

    private sealed class BreakVm
    {
        public int Id { get; set; }
        public TimeSpan? Start { get; set; }
        public TimeSpan? End { get; set; }
        /// <summary>
        /// Same rule as GrossWork: both ends must be set and End must come after Start.
        /// </summary>
        public TimeSpan? Duration => Start.HasValue && End.HasValue && End > Start
            ? End.Value - Start.Value : null;
    }

    // ── Day event handlers ────────────────────────────────────────────────────

    private async Task OnStartChanged(DayVm day, TimeSpan? v) { day.Start = v; await SaveDay(day); }
    private async Task OnEndChanged(DayVm day, TimeSpan? v) { day.End = v; await SaveDay(day); }

    private async Task OnBreakStartChanged(DayVm day, int idx, TimeSpan? v)
    {
        day.Breaks[idx].Start = v; await SaveDay(day);
    }

    private async Task OnBreakEndChanged(DayVm day, int idx, TimeSpan? v)
    {
        day.Breaks[idx].End = v; await SaveDay(day);
    }

    /// <summary>
    /// Only re-renders, with nothing saved; the new empty break is stored with the next save of
    /// that day.
    /// </summary>
    private void AddBreak(DayVm day)
    {
        day.Breaks.Add(new BreakVm());
        StateHasChanged();
    }

    private async Task RemoveBreak(DayVm day, int idx)
    {
        day.Breaks.RemoveAt(idx);
        await SaveDay(day);
    }

    /// <summary>
    /// Writes the whole day, breaks included, on every single field change; the overtime total is
    /// reloaded from the service rather than computed from _days.
    /// </summary>
    private async Task SaveDay(DayVm day)
    {
        await TrackerService.UpsertWorkDayAsync(day.ToWorkDay());
        _totalOvertime = await TrackerService.GetTotalOvertimeAsync(_userId, _settings);
        BuildWeekLabels();
    }

    // ── Computed properties ───────────────────────────────────────────────────

    private TimeSpan? GetOvertime(DayVm day)
    => day.NetWork.HasValue
        ? day.NetWork.Value - TimeSpan.FromHours(_settings.DailyTargetHours)
        : null;  

    private int GetProgressPercent(DayVm day)
    {
        // -1 means there is nothing to show, either because no net time exists or because the
        // target is zero or negative, which would otherwise divide by zero.
        if (!day.NetWork.HasValue || _settings.DailyTargetHours <= 0) return -1;
        // The result is truncated and can go above 100; for example, 6 hours against an 8-hour
        // target gives 75.
        return (int)(day.NetWork.Value.TotalHours / _settings.DailyTargetHours * 100);
    }

    private IEnumerable<string> GetDayErrors(DayVm day)
    {
        if (day.Start.HasValue && day.End.HasValue && day.Start >= day.End)
            yield return "Endzeit muss nach Beginn liegen.";

        for (int i = 0; i < day.Breaks.Count; i++)
        {
            var brk = day.Breaks[i];
            if (brk.Start.HasValue && brk.End.HasValue && brk.Start >= brk.End)
                yield return $"Pause {i + 1}: Ende muss nach Start liegen.";
            if (day.Start.HasValue && brk.Start.HasValue && brk.Start < day.Start)
                yield return $"Pause {i + 1} beginnt vor Arbeitsbeginn.";
            if (day.End.HasValue && brk.End.HasValue && brk.End > day.End)
                yield return $"Pause {i + 1} endet nach Arbeitsende.";
            // Each pair is checked once with j > i, and ends are exclusive, so a break ending at
            // 12:00 and one starting at 12:00 do not overlap. Messages number the breaks from 1.
            for (int j = i + 1; j < day.Breaks.Count; j++)
            {
                var other = day.Breaks[j];
                if (brk.Start.HasValue && brk.End.HasValue &&
                    other.Start.HasValue && other.End.HasValue &&
                    brk.Start < other.End && other.Start < brk.End)
                    yield return $"Pause {i + 1} und Pause {j + 1} überschneiden sich.";
            }
        }
    }

    /// <summary>
    /// Order matters: a non-work day stays grey even with errors, and errors override the green and
    /// empty states.
    /// </summary>
    private static string GetBorderColor(DayVm day, bool isWorkDay, List<string> errors)
    {
        if (!isWorkDay) return "#CFD8DC";
        if (errors.Count > 0) return "#EF5350";
        if (!day.Start.HasValue && !day.End.HasValue) return "#B0BEC5";
        // Reached when only one of start or end is set, or when end is not after start.
        if (!day.NetWork.HasValue) return "#B0BEC5";
        return "#4CAF50";
    }

    /// <summary>
    /// Each weekly sum treats a missing per-day value as zero.
    /// </summary>
    private TimeSpan WeekGross => _days.Aggregate(TimeSpan.Zero, (s, d) => s + (d.GrossWork ?? TimeSpan.Zero));
    private TimeSpan WeekBreaks => _days.Aggregate(TimeSpan.Zero, (s, d) => s + d.TotalBreakTime);
    private TimeSpan WeekNet => _days.Aggregate(TimeSpan.Zero, (s, d) => s + (d.NetWork ?? TimeSpan.Zero));
    private TimeSpan WeekOvertime => _days.Aggregate(TimeSpan.Zero, (s, d) => s + (GetOvertime(d) ?? TimeSpan.Zero));

    /// <summary>
    /// With sign, zero prints "±0:00" and positive values get "+"; without sign, only negative
    /// values get a prefix. Hours are not wrapped at 24, so 25 hours prints "25:00", and minus 90
    /// minutes prints "−1:30".
    /// </summary>
    private static string FormatTs(TimeSpan ts, bool sign = false)
    {
        if (ts == TimeSpan.Zero && sign) return "±0:00";
        var prefix = sign
            ? (ts >= TimeSpan.Zero ? "+" : "−")
            : (ts < TimeSpan.Zero ? "−" : "");
        var abs = ts.Duration();
        return $"{prefix}{(int)abs.TotalHours}:{abs.Minutes:D2}";
    }
}
