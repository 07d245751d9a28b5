/*
 * Renders the month page with bUnit for a fresh user whose December holds two weekday work days, a
 * Saturday and a vacation day, all stored through TimetrackerService before rendering. The test
 * first checks the back and "Heute" buttons. It then steps forward to December of the current year
 * and reads single table rows by index and the summary panel's texts.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using timetracker.Components.Pages;
using timetracker.Data;

namespace TimeTracker.Web.Tests;

public class MonthTests(AppFactory app) : IClassFixture<AppFactory>
{
    [Fact]
    public async Task The_month_lists_days_holidays_and_its_summary()
    {
        // Each test adds its own user, so the data of other tests in the shared fixture stays out
        // of this month.
        var id = await app.AddUserAsync("month");
        var service = app.Services.GetRequiredService<TimetrackerService>();
        var today = DateTime.Today;
        // The first full week of December: Monday to Saturday.
        var monday = new DateOnly(today.Year, 12, 1);
        while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
        // The Monday spans 9 h less a 1 h break, which is 8 h net. The Tuesday adds 10 h and the
        // Saturday 4 h, so the net total is 8 + 10 + 4 = 22 h.
        await service.UpsertWorkDayAsync(new WorkDay
        {
            UserId = id, Date = monday, StartTime = new(8, 0), EndTime = new(17, 0),
            Breaks = [new BreakEntry { StartTime = new(12, 0), EndTime = new(13, 0) }],
        });
        await service.UpsertWorkDayAsync(new WorkDay { UserId = id, Date = monday.AddDays(1), StartTime = new(8, 0), EndTime = new(18, 0) });
        await service.UpsertWorkDayAsync(new WorkDay { UserId = id, Date = monday.AddDays(5), StartTime = new(9, 0), EndTime = new(13, 0) });
        await service.AddVacationDayAsync(new VacationDay { UserId = id, Date = monday.AddDays(2) });

        await using var ctx = app.Blazor(id);
        var cut = ctx.Render<Month>();
        // Rows appear only after the data has loaded, so reading before that would find an empty
        // table.
        cut.WaitForState(() => cut.FindAll("tbody tr").Count > 0);
        string Title() => cut.Find("h5").TextContent;
        // The first panel holds the navigation buttons: the first goes back and the last goes
        // forward.
        IReadOnlyList<AngleSharp.Dom.IElement> NavButtons() => cut.FindAll(".mud-paper")[0].QuerySelectorAll("button").ToList();

        var thisMonth = Title();
        await NavButtons()[0].ClickAsync(new());
        Assert.NotEqual(thisMonth, Title());
        await NavButtons().Single(b => b.TextContent.Contains("Heute")).ClickAsync(new());
        Assert.Equal(thisMonth, Title());

        // One forward click per month until December; in December the loop runs zero times.
        for (int m = today.Month; m < 12; m++)
            await NavButtons()[^1].ClickAsync(new());
        Assert.Equal($"Dezember {today.Year}", Title().Trim());
        // One row per day, so day d sits at index d − 1.
        Assert.Equal(31, cut.FindAll("tbody tr").Count);

        // If the Monday is 1 December, index 1 is the row of 2 December.
        var row = cut.FindAll("tbody tr")[monday.Day].TextContent;   // the Tuesday, 10 hours
        Assert.Contains("08:00", row);
        Assert.Contains("10:00 h", row);
        Assert.Contains("+2:00 h", row);
        // Index 24 is 25 December.
        Assert.Contains("Erster Weihnachtstag", cut.FindAll("tbody tr")[24].TextContent);
        Assert.Contains("Urlaub", cut.FindAll("tbody tr")[monday.Day + 1].TextContent);

        // Joining only the trimmed text of leaf elements puts value and label next to each other,
        // for example "22:00 h Netto gesamt".
        var summary = string.Join(" ", cut.FindAll(".mud-paper")[^1].QuerySelectorAll("*")
            .Where(e => e.ChildElementCount == 0).Select(e => e.TextContent.Trim()));
        // The Saturday's four hours count in the net total but not in the flex time.
        Assert.Contains("22:00 h Netto gesamt", summary);
        Assert.Contains("+2:00 h Gleitzeit", summary);
        // The two recorded weekdays against the month's count of work days, which differs by year
        // and is matched loosely.
        Assert.Matches(@"2 / \d+ Arbeitstage", summary);
        Assert.Contains("1 Urlaubstage", summary);
        // The two Christmas holidays.
        Assert.Contains("2 Feiertage", summary);
    }
}
