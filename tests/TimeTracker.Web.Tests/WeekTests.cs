/*
 * Renders the week page Home with bUnit for users of the shared AppFactory and drives it as a user
 * would. It sets MudTimePicker values through their TimeChanged callbacks, clicks buttons found by
 * their text and renders the page again to see what was kept. Pickers are addressed by position:
 * every day card has a start and an end picker, and the edited day's break pickers follow right
 * after, so today's pickers begin at twice today's index in a Monday-first week. The navigation
 * test steps through weeks with the first and last buttons of the header panel.
 */
using System.Globalization;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using timetracker.Components.Pages;
using timetracker.Data;

namespace TimeTracker.Web.Tests;

public class WeekTests(AppFactory app) : IClassFixture<AppFactory>
{
    private static readonly DateOnly Today = DateOnly.FromDateTime(DateTime.Today);
    /// <summary>
    /// Monday-first index: Monday gives (1 + 6) % 7 = 0, Sunday gives 6, Wednesday gives 2.
    /// </summary>
    private static int TodayIndex => ((int)Today.DayOfWeek + 6) % 7;

    private TimetrackerService Service => app.Services.GetRequiredService<TimetrackerService>();

    /// <summary>All seven days are work days, so every day of the week has its pickers.</summary>
    private async Task<int> UserWorkingEveryDayAsync(string name)
    {
        var id = await app.AddUserAsync(name);
        // With a 1.5 h starting balance from today, the flex account shown depends only on today's
        // entries.
        await Service.SaveSettingsAsync(new AppSettings
        {
            UserId = id, WorkSaturday = true, WorkSunday = true,
            FlexTimeStartDate = Today, FlexTimeStartingBalanceHours = 1.5,
        });
        return id;
    }

    private static async Task SetTime(IRenderedComponent<Home> cut, int picker, int hour, int minute)
    {
        var p = cut.FindComponents<MudTimePicker>()[picker];
        // Runs the picker's change callback inside the renderer's dispatcher, as a real pick
        // would, so the page reacts and re-renders.
        await cut.InvokeAsync(() => p.Instance.TimeChanged.InvokeAsync(new TimeSpan(hour, minute, 0)));
    }

    private static async Task AddBreak(IRenderedComponent<Home> cut, int card)
        => await cut.FindAll(".mud-card")[card].QuerySelectorAll("button").Single(b => b.TextContent.Contains("Pause hinzufügen")).ClickAsync(new());

    /// <summary>
    /// Joins the text of the top-level nodes and turns line breaks into spaces, so one regex can
    /// match across elements.
    /// </summary>
    private static string Text(IRenderedComponent<Home> cut) => string.Join(" ", cut.Nodes.Select(n => n.TextContent)).Replace("\n", " ");

    [Fact]
    public async Task Edited_start_end_and_breaks_stay_after_a_reload_and_fill_the_sums()
    {
        var id = await UserWorkingEveryDayAsync("week-edit");
        await using var ctx = app.Blazor(id);
        var cut = ctx.Render<Home>();
        // The seven cards appear only after the data has loaded.
        cut.WaitForState(() => cut.FindAll(".mud-card").Count == 7);

        int start = 2 * TodayIndex;
        await SetTime(cut, start, 8, 0);
        await SetTime(cut, start + 1, 16, 30);
        await AddBreak(cut, TodayIndex);
        await SetTime(cut, start + 2, 12, 0);
        await SetTime(cut, start + 3, 12, 30);

        // A second render is a new component instance, so the values it shows come from what was
        // stored, not from the first instance's state.
        var reloaded = ctx.Render<Home>();
        reloaded.WaitForState(() => reloaded.FindAll(".mud-card").Count == 7);
        var times = reloaded.FindComponents<MudTimePicker>().Skip(start).Take(4).Select(p => p.Instance.Time).ToArray();
        Assert.Equal(new TimeSpan?[] { new(8, 0, 0), new(16, 30, 0), new(12, 0, 0), new(12, 30, 0) }, times);

        var text = Text(reloaded);
        // 8:00–16:30 is 8:30 gross, less the 0:30 break gives 8:00 net, which against an 8 h
        // target is ±0.
        Assert.Matches(@"Wochensumme\s+Brutto\s+8:30\s+Pausen\s+0:30\s+Netto\s+8:00\s+Gleitzeit\s+±0:00", text);
        // Flex time from today on: starting balance 1:30, plus 8:00 worked, less the 8:00 target
        // unless today is a nationwide holiday.
        var holiday = HolidayApi.Program.GermanHolidays(Today.Year).Any(h => h.global && h.date == Today.ToString("yyyy-MM-dd"));
        Assert.Matches($@"Gleitzeitkonto.*\+{(holiday ? "9:30" : "1:30")}", text);
    }

    [Fact]
    public async Task A_day_warns_of_an_end_before_its_start_and_of_overlapping_breaks()
    {
        var id = await UserWorkingEveryDayAsync("week-warn");
        await using var ctx = app.Blazor(id);
        var cut = ctx.Render<Home>();
        cut.WaitForState(() => cut.FindAll(".mud-card").Count == 7);

        int start = 2 * TodayIndex;
        await SetTime(cut, start, 9, 0);
        // The end of 8:00 lies before the start of 9:00.
        await SetTime(cut, start + 1, 8, 0);
        Assert.Contains("Endzeit muss nach Beginn liegen.", Text(cut));

        await SetTime(cut, start + 1, 17, 0);
        await AddBreak(cut, TodayIndex);
        await AddBreak(cut, TodayIndex);
        await SetTime(cut, start + 2, 12, 0);
        await SetTime(cut, start + 3, 12, 45);
        // The second break starts exactly where the first ends: 12:00–12:45 and 12:45–13:00.
        await SetTime(cut, start + 4, 12, 45);
        await SetTime(cut, start + 5, 13, 0);
        Assert.DoesNotContain("überschneiden", Text(cut));   // touching breaks are fine

        // Moving the second break's start to 12:30 puts it inside the first break. The end is
        // 17:00 by now, so only the overlap warning remains.
        await SetTime(cut, start + 4, 12, 30);
        var text = Text(cut);
        Assert.Contains("Pause 1 und Pause 2 überschneiden sich.", text);
        Assert.DoesNotContain("Endzeit muss nach Beginn liegen.", text);
    }

    [Fact]
    public async Task The_week_moves_back_forward_and_to_today_and_shows_holidays()
    {
        // Default settings are enough here, so the test only waits for any card.
        var id = await app.AddUserAsync("week-nav");
        await using var ctx = app.Blazor(id);
        var cut = ctx.Render<Home>();
        cut.WaitForState(() => cut.FindAll(".mud-card").Count > 0);
        string Label() => cut.Find("h5").TextContent.Trim();
        IReadOnlyList<AngleSharp.Dom.IElement> NavButtons() => cut.FindAll(".mud-paper")[0].QuerySelectorAll("button").ToList();
        // ISO week number of a date, as shown after "KW" in the label.
        int Kw(DateOnly d) => ISOWeek.GetWeekOfYear(d.ToDateTime(TimeOnly.MinValue));

        var monday = Today.AddDays(-TodayIndex);
        Assert.StartsWith($"KW {Kw(monday)} ", Label());
        Assert.Equal(2, NavButtons().Count);   // no "Heute" in the current week

        await NavButtons()[0].ClickAsync(new());
        Assert.StartsWith($"KW {Kw(monday.AddDays(-7))} ", Label());
        await NavButtons().Single(b => b.TextContent.Contains("Heute")).ClickAsync(new());
        Assert.StartsWith($"KW {Kw(monday)} ", Label());

        // Forward to the week of Christmas, whose holidays come from the holiday API.
        for (int i = 0; i < 53 && !cut.Markup.Contains("Erster Weihnachtstag"); i++)
            await NavButtons()[^1].ClickAsync(new());
        Assert.Contains("Erster Weihnachtstag", cut.Markup);
        Assert.Contains("Zweiter Weihnachtstag", cut.Markup);
        Assert.Contains("Dez.", Label());     // German month names, as on the day cards
        // The next week holds New Year's Day, also when its Monday is still in December.
        await NavButtons()[^1].ClickAsync(new());
        Assert.Contains("Neujahr", cut.Markup);
    }
}
