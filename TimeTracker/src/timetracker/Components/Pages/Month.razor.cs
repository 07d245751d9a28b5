/*
 * Shows one calendar month of the signed-in user's tracked times as a table with net time,
 * overtime and a status per day, plus a summary of monthly totals. OnInitializedAsync reads the
 * user id and settings and then calls LoadMonth. LoadMonth fetches work days, holidays and
 * vacations, turns them into one MonthDayVm per calendar day, and fills the total fields that
 * BuildRenderTree and its Render helpers read. The month buttons change _year and _month and then
 * call LoadMonth again. _loadVersion makes sure only the most recently started load writes its
 * results.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using MudBlazor;
using timetracker.Data;

namespace timetracker.Components.Pages;

/// <summary>
/// The page needs an authorized user, answers at /month and runs as an interactive server
/// component, so the click handlers below run on the server.
/// </summary>
[Authorize]
[Route("/month")]
[InteractiveServerRenderMode]
public class Month : ComponentBase
{
    /// <summary>
    /// Filled in by dependency injection before OnInitializedAsync runs, which is why the
    /// null-forgiving initializers are never read as null.
    /// </summary>
    [Inject] private AuthenticationStateProvider AuthStateProvider { get; set; } = null!;
    [Inject] private HolidayService HolidayService { get; set; } = null!;
    [Inject] private TimetrackerService TrackerService { get; set; } = null!;

    /// <summary>
    /// Parsed from the nameidentifier claim and passed to every TimetrackerService call.
    /// </summary>
    private int _userId;
    /// <summary>
    /// Stays true until the first LoadMonth finishes, and BuildRenderTree shows only the spinner
    /// while it is true. If the claim is missing, OnInitializedAsync returns before clearing it, so
    /// the page keeps showing the loading view.
    /// </summary>
    private bool _loading = true;
    /// <summary>
    /// Together with _month this picks the displayed month and starts at today's month. The
    /// navigation handlers are the only code that changes it.
    /// </summary>
    private int _year = DateTime.Today.Year;
    private int _month = DateTime.Today.Month;
    /// <summary>
    /// Holds one entry per calendar day of the displayed month, in date order, and is replaced as a
    /// whole on each load.
    /// </summary>
    private List<MonthDayVm> _days = [];
    /// <summary>
    /// Holds defaults until GetSettingsAsync returns. LoadMonth reads GermanState, IsWorkDay and
    /// DailyTargetHours from it.
    /// </summary>
    private AppSettings _settings = new();
    private string _subLabel = "";
    /// <summary>
    /// Each LoadMonth call increments it. A load whose captured number no longer matches after its
    /// awaits drops its results.
    /// </summary>
    private int _loadVersion;

    // Monthly totals
    private TimeSpan _monthNet;
    /// <summary>
    /// Sums overtime only over work days with a recorded net time, so days still missing a time do
    /// not count as a deficit.
    /// </summary>
    private TimeSpan _monthOvertime;
    private int _recordedWorkDays;
    /// <summary>
    /// Counts work days that are neither a holiday nor a vacation day. A holiday that falls on a
    /// work day and has a recorded time still counts in _recordedWorkDays, so the summary can show
    /// more recorded days than total days.
    /// </summary>
    private int _totalWorkDays;
    private int _vacationCount;
    private int _holidayCount;

    /// <summary>
    /// German culture used for month names and for the weekday and month abbreviations in the date
    /// column.
    /// </summary>
    private static readonly System.Globalization.CultureInfo _deCulture =
        new System.Globalization.CultureInfo("de-DE");

    /// <summary>
    /// Inner SVG markup handed to MudIcon as the icon in the summary heading.
    /// </summary>
    private const string SummaryIcon =
        "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><path d=\"M20,4H4C2.9,4,2,4.9,2,6v12c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V6C22,4.9,21.1,4,20,4z M8,11H4V6h4V11z M14,11h-4V6h4V11z M20,11h-4V6h4V11z M8,18H4v-5h4V18z M14,18h-4v-5h4V18z M20,18h-4v-5h4V18z\"/></g>";

    /// <summary>
    /// Built once as raw markup. Its six header cells must stay in the same order as the six td
    /// cells that RenderTable writes for each row.
    /// </summary>
    private static readonly string _tableHead =
        "<thead><tr style=\"background: rgba(63,81,181,0.08);\">"
        + string.Concat(new[] { "Tag", "Start", "Ende", "Netto", "Gleitzeit", "Status" }
            .Select(h => $"<th style=\"font-weight:700; padding:10px 16px\">{h}</th>"))
        + "</tr></thead>";

    /// <summary>
    /// Hides the "Heute" button while today's month is already shown.
    /// </summary>
    private bool IsCurrentMonth =>
        _year == DateTime.Today.Year && _month == DateTime.Today.Month;

    /// <summary>
    /// The sequence numbers are fixed per call site, as Blazor's diffing needs, so a number must
    /// never come from a value that changes at runtime. The page title is written before the
    /// loading check so it is also set while the spinner shows.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(2, _deCulture.DateTimeFormat.GetMonthName(_month));
            title.AddContent(3, " ");
            title.AddContent(4, _year);
            title.AddContent(5, " – Monatsübersicht – Timetracker");
        }));
        builder.CloseComponent();

        // While loading, only the spinner is rendered and the method returns early, so the header,
        // table and summary never read half-filled fields.
        if (_loading)
        {
            builder.OpenComponent<MudStack>(6);
            builder.AddComponentParameter(7, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(8, "Class", "mt-16");
            builder.AddComponentParameter(9, "Spacing", 3);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudProgressCircular>(11);
                stack.AddComponentParameter(12, "Color", Color.Primary);
                stack.AddComponentParameter(13, "Indeterminate", true);
                stack.AddComponentParameter(14, "Size", Size.Large);
                stack.CloseComponent();

                stack.OpenComponent<MudText>(15);
                stack.AddComponentParameter(16, "Color", Color.Secondary);
                stack.AddAttribute(17, "ChildContent", Text("Lade Monatsdaten…"));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // The header, the table and the summary are stacked in this order inside one vertical
        // MudStack.
        builder.OpenComponent<MudStack>(20);
        builder.AddComponentParameter(21, "Spacing", 3);
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(page =>
        {
            RenderHeader(page);
            RenderTable(page);
            RenderSummary(page);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a plain string as a RenderFragment so it can be passed as ChildContent to MudBlazor
    /// components.
    /// </summary>
    private static RenderFragment Text(string text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Builds the header with three parts: a previous-month button, the month title with _subLabel
    /// under it, and on the right an optional "Heute" button plus a next-month button.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 4);
        builder.AddComponentParameter(2, "Class", "pa-5 rounded-xl");
        builder.AddComponentParameter(3, "Style", "background: linear-gradient(135deg, #3F51B5 0%, #1A237E 100%); color: white;");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(5);
            paper.AddComponentParameter(6, "Row", true);
            paper.AddComponentParameter(7, "AlignItems", AlignItems.Center);
            paper.AddComponentParameter(8, "Justify", Justify.SpaceBetween);
            paper.AddAttribute(9, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudIconButton>(10);
                row.AddComponentParameter(11, "Icon", Icons.Material.Filled.ChevronLeft);
                row.AddComponentParameter(12, "Style", "color:white");
                row.AddComponentParameter(13, "Size", Size.Large);
                // Passing this as the receiver makes Blazor re-render the page after the async
                // handler completes, which shows the newly loaded month.
                row.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrevMonth));
                row.CloseComponent();

                row.OpenComponent<MudStack>(15);
                row.AddComponentParameter(16, "Spacing", 0);
                row.AddComponentParameter(17, "AlignItems", AlignItems.Center);
                row.AddAttribute(18, "ChildContent", (RenderFragment)(title =>
                {
                    title.OpenComponent<MudText>(19);
                    title.AddComponentParameter(20, "Typo", Typo.h5);
                    title.AddComponentParameter(21, "Style", "color:white; font-weight:700; letter-spacing:0.5px");
                    title.AddAttribute(22, "ChildContent", Text($"{_deCulture.DateTimeFormat.GetMonthName(_month)} {_year}"));
                    title.CloseComponent();

                    title.OpenComponent<MudText>(23);
                    title.AddComponentParameter(24, "Typo", Typo.caption);
                    title.AddComponentParameter(25, "Style", "color:rgba(255,255,255,0.72)");
                    title.AddAttribute(26, "ChildContent", Text(_subLabel));
                    title.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudStack>(27);
                row.AddComponentParameter(28, "Row", true);
                row.AddComponentParameter(29, "AlignItems", AlignItems.Center);
                row.AddComponentParameter(30, "Spacing", 0);
                row.AddAttribute(31, "ChildContent", (RenderFragment)(nav =>
                {
                    if (!IsCurrentMonth)
                    {
                        nav.OpenComponent<MudButton>(32);
                        nav.AddComponentParameter(33, "Variant", Variant.Text);
                        nav.AddComponentParameter(34, "Style", "color:white");
                        nav.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToCurrentMonth));
                        nav.AddComponentParameter(36, "Size", Size.Small);
                        nav.AddAttribute(37, "ChildContent", Text("Heute"));
                        nav.CloseComponent();
                    }

                    nav.OpenComponent<MudIconButton>(38);
                    nav.AddComponentParameter(39, "Icon", Icons.Material.Filled.ChevronRight);
                    nav.AddComponentParameter(40, "Style", "color:white");
                    nav.AddComponentParameter(41, "Size", Size.Large);
                    nav.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NextMonth));
                    nav.CloseComponent();
                }));
                row.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes one tr per _days entry. The sequence numbers inside the loop repeat for every row and
    /// no key is set, so Blazor matches rows by position when the month changes.
    /// </summary>
    private void RenderTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Elevation", 3);
        builder.AddComponentParameter(2, "Class", "rounded-xl");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(4);
            card.AddComponentParameter(5, "Class", "pa-0");
            card.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudSimpleTable>(7);
                content.AddComponentParameter(8, "Dense", true);
                content.AddComponentParameter(9, "Striped", false);
                content.AddComponentParameter(10, "Hover", true);
                content.AddComponentParameter(11, "Style", "overflow-x:auto");
                content.AddAttribute(12, "ChildContent", (RenderFragment)(table =>
                {
                    table.AddMarkupContent(13, _tableHead);
                    table.OpenElement(14, "tbody");
                    foreach (var d in _days)
                    {
                        table.OpenElement(15, "tr");
                        table.AddAttribute(16, "style", GetRowStyle(d));

                        table.OpenElement(17, "td");
                        table.AddAttribute(18, "style", "padding:8px 16px; white-space:nowrap");
                        table.OpenComponent<MudStack>(19);
                        table.AddComponentParameter(20, "Spacing", 0);
                        table.AddAttribute(21, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudText>(22);
                            cell.AddComponentParameter(23, "Typo", Typo.body2);
                            cell.AddComponentParameter(24, "Style", "font-weight:" + (d.IsToday ? "700" : "500"));
                            // Shows the German weekday abbreviation, the two-digit day and the
                            // abbreviated month name. Today's row is bold.
                            cell.AddAttribute(25, "ChildContent", Text(d.Date.ToString("ddd, dd. MMM", _deCulture)));
                            cell.CloseComponent();
                        }));
                        table.CloseComponent();
                        table.CloseElement();

                        table.OpenElement(26, "td");
                        table.AddAttribute(27, "style", "padding:8px 16px");
                        // The escaped colon makes TimeOnly print a literal colon, as in 08:05. A
                        // missing time shows a dash.
                        table.AddContent(28, d.StartTime is { } start ? start.ToString("HH\\:mm") : "—");
                        table.CloseElement();

                        table.OpenElement(29, "td");
                        table.AddAttribute(30, "style", "padding:8px 16px");
                        table.AddContent(31, d.EndTime is { } end ? end.ToString("HH\\:mm") : "—");
                        table.CloseElement();

                        table.OpenElement(32, "td");
                        table.AddAttribute(33, "style", "padding:8px 16px");
                        table.AddContent(34, d.Net is { } net ? FormatTs(net) : "—");
                        table.CloseElement();

                        table.OpenElement(35, "td");
                        // Days without a net time have Overtime zero and would get the green
                        // colour, but their text is a dash.
                        table.AddAttribute(36, "style", "padding:8px 16px; color:" + (d.Overtime >= TimeSpan.Zero ? "#4CAF50" : "#FF9800") + "; font-weight:600");
                        // On a non-work day the target is zero, so the whole net time shows up
                        // here as positive overtime.
                        table.AddContent(37, d.Net is not null ? FormatTs(d.Overtime, true) : "—");
                        table.CloseElement();

                        table.OpenElement(38, "td");
                        table.AddAttribute(39, "style", "padding:8px 16px");
                        // The chip fragment is evaluated inside the td and writes a single span.
                        table.AddContent(40, GetStatusChip(d));
                        table.CloseElement();

                        table.CloseElement();
                    }
                    table.CloseElement();
                }));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the heading and a grid of five figures taken from the totals that LoadMonth
    /// computed.
    /// </summary>
    private void RenderSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 4);
        builder.AddComponentParameter(2, "Class", "pa-5 rounded-xl");
        builder.AddComponentParameter(3, "Style", "background: linear-gradient(135deg, rgba(63,81,181,0.08) 0%, rgba(26,35,126,0.04) 100%); border-left: 6px solid #3F51B5;");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(5);
            paper.AddComponentParameter(6, "Row", true);
            paper.AddComponentParameter(7, "AlignItems", AlignItems.Center);
            paper.AddComponentParameter(8, "Spacing", 2);
            paper.AddComponentParameter(9, "Class", "mb-4");
            paper.AddAttribute(10, "ChildContent", (RenderFragment)(heading =>
            {
                heading.OpenComponent<MudIcon>(11);
                heading.AddComponentParameter(12, "Icon", SummaryIcon);
                heading.AddComponentParameter(13, "Color", Color.Primary);
                heading.CloseComponent();

                heading.OpenComponent<MudText>(14);
                heading.AddComponentParameter(15, "Typo", Typo.h6);
                heading.AddComponentParameter(16, "Style", "font-weight:700");
                heading.AddAttribute(17, "ChildContent", Text("Monatszusammenfassung"));
                heading.CloseComponent();
            }));
            paper.CloseComponent();

            paper.OpenComponent<MudGrid>(18);
            paper.AddComponentParameter(19, "Spacing", 3);
            paper.AddAttribute(20, "ChildContent", (RenderFragment)(grid =>
            {
                SummaryItem(grid, FormatTs(_monthNet), Color.Primary, "font-weight:700", "Netto gesamt");
                // Passes no Color, so the inline style alone gives the green colour for zero or
                // positive overtime and the orange colour for negative overtime.
                SummaryItem(grid, FormatTs(_monthOvertime, true), null,
                    "font-weight:700; color:" + (_monthOvertime >= TimeSpan.Zero ? "#4CAF50" : "#FF9800"), "Gleitzeit");
                SummaryItem(grid, $"{_recordedWorkDays} / {_totalWorkDays}", Color.Default, "font-weight:700", "Arbeitstage");
                SummaryItem(grid, _vacationCount.ToString(), Color.Secondary, "font-weight:700", "Urlaubstage");
                SummaryItem(grid, _holidayCount.ToString(), Color.Tertiary, "font-weight:700", "Feiertage");
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each figure takes half the width on extra-small screens, a third on small screens and a
    /// sixth on medium and larger screens. The Color parameter is only added when one is given, so
    /// MudText otherwise keeps its default colour.
    /// </summary>
    private static void SummaryItem(RenderTreeBuilder builder, string value, Color? color, string style, string label)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddComponentParameter(2, "sm", 4);
        builder.AddComponentParameter(3, "md", 2);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudStack>(5);
            item.AddComponentParameter(6, "Spacing", 0);
            item.AddComponentParameter(7, "AlignItems", AlignItems.Center);
            item.AddAttribute(8, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(9);
                stack.AddComponentParameter(10, "Typo", Typo.h5);
                if (color is { } c)
                    stack.AddComponentParameter(11, "Color", c);
                stack.AddComponentParameter(12, "Style", style);
                stack.AddAttribute(13, "ChildContent", Text(value));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(14);
                stack.AddComponentParameter(15, "Typo", Typo.caption);
                stack.AddComponentParameter(16, "Color", Color.Secondary);
                stack.AddAttribute(17, "ChildContent", Text(label));
                stack.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The settings must be loaded before LoadMonth, because the holiday lookup, the work-day test
    /// and the daily target all come from them. int.Parse throws if the claim value is not numeric.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var authState = await AuthStateProvider.GetAuthenticationStateAsync();
        var claim = authState.User.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier");
        if (claim is null) return;
        _userId = int.Parse(claim.Value);
        _settings = await TrackerService.GetSettingsAsync(_userId);
        await LoadMonth();
        _loading = false;
    }

    /// <summary>
    /// The year, month and version are captured before the awaits. If the user clicks the
    /// navigation buttons quickly, several loads can overlap, and only the one whose version still
    /// matches writes _days. Every handler changes _year and _month just before calling this
    /// method, so a matching version also means the fields still hold the captured month.
    /// </summary>
    private async Task LoadMonth()
    {
        int year = _year, month = _month, version = ++_loadVersion;
        var workDays  = await TrackerService.GetMonthAsync(_userId, year, month);
        var holidays  = await HolidayService.GetHolidaysAsync(year, _settings.GermanState);
        var vacations = await TrackerService.GetVacationDaysAsync(_userId, year);
        if (version != _loadVersion) return;

        // Maps each holiday date to its name. Two holidays with the same date would make
        // ToDictionary throw.
        var holidayMap  = holidays.ToDictionary(h => h.Date, h => h.Name);
        // Holds the vacation days of the whole year. Only dates inside the month are ever looked
        // up in it.
        var vacationSet = vacations.Select(v => v.Date).ToHashSet();
        int daysInMonth = DateTime.DaysInMonth(_year, _month);
        var today       = DateOnly.FromDateTime(DateTime.Today);

        _days = Enumerable.Range(1, daysInMonth).Select(day =>
        {
            var date = new DateOnly(_year, _month, day);
            // Takes the first record for the date if there are several, and any further record for
            // that date is ignored.
            var wd   = workDays.FirstOrDefault(w => w.Date == date);

            // Depends only on the weekday. Holidays and vacation days keep IsWorkDay true, and the
            // summary counts and the styles test for them separately.
            bool isWorkDay = _settings.IsWorkDay(date.DayOfWeek);

            TimeSpan? net = null;
            // A net time exists only when both start and end are set. Breaks are subtracted from
            // the span between them.
            if (wd?.StartTime is { } start && wd.EndTime is { } end)
            {
                // With start 07:45, end 16:30 and one break from 12:00 to 12:30, gross is 8:45 and
                // net is 8:15. With a daily target of 8 hours, overtime is +0:15.
                var grossSpan  = end.ToTimeSpan() - start.ToTimeSpan();
                // Skips breaks that lack an end or do not end after they start, so an open or
                // reversed break subtracts nothing.
                var breakSpan  = wd.Breaks
                    .Where(b => b.StartTime is not null && b.EndTime is not null && b.EndTime > b.StartTime)
                    .Aggregate(TimeSpan.Zero, (s, b) => s + (b.EndTime!.Value.ToTimeSpan() - b.StartTime!.Value.ToTimeSpan()));
                net = grossSpan - breakSpan;
                // An end before the start, or breaks longer than the span, give a negative result.
                // The day is then treated as having no recorded time.
                if (net < TimeSpan.Zero) net = null;
            }

            // Non-work days have a zero target.
            var target = isWorkDay ? TimeSpan.FromHours(_settings.DailyTargetHours) : TimeSpan.Zero;
            // Days without a net time get zero overtime rather than a minus of the full target.
            var overtime = net is not null ? net.Value - target : TimeSpan.Zero;

            return new MonthDayVm
            {
                Date        = date,
                StartTime   = wd?.StartTime,
                EndTime     = wd?.EndTime,
                Net         = net,
                Overtime    = overtime,
                HolidayName = holidayMap.GetValueOrDefault(date),
                IsVacation  = vacationSet.Contains(date),
                IsWorkDay   = isWorkDay,
                IsToday     = date == today,
            };
        }).ToList();

        // Monthly summary
        _monthNet       = _days.Where(d => d.Net is not null).Aggregate(TimeSpan.Zero, (s, d) => s + d.Net!.Value);
        // The net total above includes non-work days, while this overtime total and the recorded
        // count include only work days. Weekend work therefore appears in "Netto gesamt" but not
        // in "Gleitzeit".
        _monthOvertime  = _days.Where(d => d.IsWorkDay && d.Net is not null).Aggregate(TimeSpan.Zero, (s, d) => s + d.Overtime);
        _recordedWorkDays = _days.Count(d => d.IsWorkDay && d.Net is not null);
        _totalWorkDays    = _days.Count(d => d.IsWorkDay && string.IsNullOrEmpty(d.HolidayName) && !d.IsVacation);
        _vacationCount    = _days.Count(d => d.IsVacation);
        // Counts every holiday in the month, including holidays on non-work days.
        _holidayCount     = _days.Count(d => !string.IsNullOrEmpty(d.HolidayName));
        int recorded = _recordedWorkDays;
        int total = _totalWorkDays;
        // Used as the caption under the month title in the header.
        _subLabel = recorded == 0
            ? "Noch keine Einträge diesen Monat"
            : $"{recorded} von {total} Arbeitstagen erfasst";
    }

    /// <summary>
    /// AddMonths on the first of the month handles the year change: month 1 becomes month 12 of the
    /// previous year.
    /// </summary>
    private async Task PrevMonth()
    {
        var d = new DateOnly(_year, _month, 1).AddMonths(-1);
        _year = d.Year; _month = d.Month;
        await LoadMonth();
    }

    private async Task NextMonth()
    {
        // Month 12 becomes month 1 of the next year.
        var d = new DateOnly(_year, _month, 1).AddMonths(1);
        _year = d.Year; _month = d.Month;
        await LoadMonth();
    }

    private async Task GoToCurrentMonth()
    {
        _year  = DateTime.Today.Year;
        _month = DateTime.Today.Month;
        await LoadMonth();
    }

    /// <summary>
    /// Hours come from truncated TotalHours, so spans longer than a day keep counting up, and
    /// seconds are dropped. Examples: 26 h 30 min gives "26:30 h", and minus 65 minutes with sign
    /// gives "–1:05 h" with an en dash. Without sign a negative value prints with no minus at all.
    /// </summary>
    private static string FormatTs(TimeSpan ts, bool sign = false)
    {
        var neg  = ts < TimeSpan.Zero;
        var abs  = neg ? ts.Negate() : ts;
        int h    = (int)abs.TotalHours;
        int m    = abs.Minutes;
        if (!sign) return $"{h}:{m:D2} h";
        return neg ? $"–{h}:{m:D2} h" : $"+{h}:{m:D2} h";
    }

    /// <summary>
    /// The first matching case wins, in this order: today, holiday, vacation, non-work day,
    /// recorded. Otherwise the row gets no style.
    /// </summary>
    private string GetRowStyle(MonthDayVm d)
    {
        if (d.IsToday)          return "background: rgba(63,81,181,0.10);";
        if (!string.IsNullOrEmpty(d.HolidayName)) return "background: rgba(0,150,136,0.07);";
        if (d.IsVacation)       return "background: rgba(255,152,0,0.08);";
        if (!d.IsWorkDay)       return "background: rgba(0,0,0,0.03); color: #90A4AE;";
        if (d.Net is not null)  return "background: rgba(76,175,80,0.06);";
        return "";
    }

    /// <summary>
    /// The order here differs from GetRowStyle. "Heute" only shows for a work day without a
    /// recorded time, otherwise today falls through to the other cases. The local Chip function
    /// writes into the builder captured by the returned fragment.
    /// </summary>
    private RenderFragment GetStatusChip(MonthDayVm d) => builder =>
    {
        if (d.IsToday && d.Net is null && d.IsWorkDay)
            Chip("Heute", "#3F51B5");
        else if (!string.IsNullOrEmpty(d.HolidayName))
            Chip(d.HolidayName, "#009688");
        else if (d.IsVacation)
            Chip("Urlaub", "#FF9800");
        else if (!d.IsWorkDay)
            Chip("Frei", "#90A4AE");
        else if (d.Net is not null)
            Chip("Erfasst", "#4CAF50");
        else
            Chip("Ausstehend", "#CFD8DC");

        void Chip(string text, string color)
        {
            builder.OpenElement(0, "span");
            // Each colour is a six-digit hex value, so appending 20 or 60 gives an eight-digit hex
            // colour with alpha, which makes the background and the border translucent.
            builder.AddAttribute(1, "style", $"display:inline-block; padding:2px 10px; border-radius:12px; font-size:0.75rem; font-weight:600; background:{color}20; color:{color}; border:1px solid {color}60;");
            builder.AddContent(2, text);
            builder.CloseElement();
        }
    };

    /// <summary>
    /// Holds the display data for one calendar day. Net is null when there is no valid complete
    /// time, and Overtime is zero in that case.
    /// </summary>
    private sealed class MonthDayVm
    {
        public DateOnly Date { get; set; }
        public TimeOnly? StartTime { get; set; }
        public TimeOnly? EndTime { get; set; }
        public TimeSpan? Net { get; set; }
        public TimeSpan Overtime { get; set; }
        public string? HolidayName { get; set; }
        public bool IsVacation { get; set; }
        public bool IsWorkDay { get; set; }
        public bool IsToday { get; set; }
    }

    /// <summary>
    /// Supplies InteractiveServer as the render mode through the Mode override.
    /// </summary>
    private sealed class InteractiveServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
