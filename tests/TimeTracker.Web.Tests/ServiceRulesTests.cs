/*
 * Calls TimetrackerService directly, taken from the shared AppFactory, to pin down how the
 * flex-time balance is summed and how saving days, settings and vacation days behaves when
 * repeated. Each test registers its own user. The Day helper counts dates back from today, so the
 * balance window can be set relative to them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using timetracker.Data;

namespace TimeTracker.Web.Tests;

/// <summary>The flex-time rules of TimetrackerService, and its methods that no page calls.</summary>
public class ServiceRulesTests(AppFactory app) : IClassFixture<AppFactory>
{
    private static readonly DateOnly Today = DateOnly.FromDateTime(DateTime.Today);
    /// <summary>
    /// Resolved from the container on every access instead of being kept in a field.
    /// </summary>
    private TimetrackerService Service => app.Services.GetRequiredService<TimetrackerService>();

    /// <summary>
    /// Builds a WorkDay in whole hours, daysAgo before today, with breaks given as (From, To) hour
    /// pairs.
    /// </summary>
    private static WorkDay Day(int userId, int daysAgo, int from, int to, params (int From, int To)[] breaks) => new()
    {
        UserId = userId, Date = Today.AddDays(-daysAgo), StartTime = new(from, 0), EndTime = new(to, 0),
        Breaks = breaks.Select(b => new BreakEntry { StartTime = new(b.From, 0), EndTime = new(b.To, 0) }).ToList(),
    };

    [Fact]
    public async Task Flex_time_counts_worked_hours_against_the_target_of_each_day()
    {
        var id = await app.AddUserAsync("rules-flex");
        // The holidays are written through a short-lived context that is disposed before the
        // service reads them.
        await using (var db = await app.Services.GetRequiredService<IDbContextFactory<TimetrackerDbContext>>().CreateDbContextAsync())
        {
            // This fixture's database holds only these two holidays; the balance never fetches any.
            db.PublicHolidays.Add(new PublicHoliday { Date = Today.AddDays(-5), Name = "Feiertag" });
            // Counties ties this holiday to the listed states; with no GermanState set it counts
            // as an ordinary work day.
            db.PublicHolidays.Add(new PublicHoliday { Date = Today.AddDays(-1), Name = "Landesfeiertag", Counties = "DE-BY,DE-BW" });
            await db.SaveChangesAsync();
        }
        await Service.UpsertWorkDayAsync(Day(id, 6, 8, 17, (12, 13)));   // 8 h worked: ±0
        await Service.UpsertWorkDayAsync(Day(id, 5, 9, 11));             // holiday, 2 h worked: +2
        await Service.AddVacationDayAsync(new VacationDay { UserId = id, Date = Today.AddDays(-4) }); // ±0
        await Service.UpsertWorkDayAsync(Day(id, 3, 10, 9));             // end before start: −8
        await Service.UpsertWorkDayAsync(Day(id, 2, 8, 9, (7, 12)));     // breaks longer than the day: −8
        // -1 (a holiday only in DE-BY) and today, with nothing recorded: −8 each

        var settings = new AppSettings
        {
            UserId = id, WorkSaturday = true, WorkSunday = true,
            FlexTimeStartDate = Today.AddDays(-6), FlexTimeStartingBalanceHours = 2,
        };
        // Starting balance 2, day −6 ±0, the holiday +2, vacation ±0, then −8 each for days −3,
        // −2, −1 and today: 2 + 2 − 32 = −28 h.
        Assert.Equal(TimeSpan.FromHours(2 + 2 - 8 - 8 - 8 - 8), await Service.GetTotalOvertimeAsync(id, settings));

        settings.GermanState = "DE-BY";
        // With DE-BY set, day −1 becomes a holiday with nothing worked, so its −8 drops out and
        // the balance is −20 h.
        Assert.Equal(TimeSpan.FromHours(2 + 2 - 8 - 8 - 8), await Service.GetTotalOvertimeAsync(id, settings));

        settings.FlexTimeStartDate = Today.AddDays(1);
        // With a start date of tomorrow no day is counted, and only the starting balance remains.
        Assert.Equal(TimeSpan.FromHours(2), await Service.GetTotalOvertimeAsync(id, settings));
    }

    [Fact]
    public async Task Saving_a_day_again_replaces_its_times_and_breaks()
    {
        var id = await app.AddUserAsync("rules-upsert");
        await Service.UpsertWorkDayAsync(Day(id, 0, 8, 16, (12, 13), (15, 16)));
        await Service.UpsertWorkDayAsync(Day(id, 0, 7, 15, (11, 12)));

        // The offset is the number of days since Monday: a Sunday (0) gives (0 + 6) % 7 = 6 and a
        // Monday gives 0, so the call receives this week's Monday.
        var day = Assert.Single(await Service.GetWeekAsync(id, Today.AddDays(-(((int)Today.DayOfWeek + 6) % 7))));
        Assert.Equal((new TimeOnly(7, 0), new TimeOnly(15, 0)), (day.StartTime, day.EndTime));
        // Only the break of the second save remains, so breaks are replaced, not added to.
        Assert.Equal(new TimeOnly(11, 0), Assert.Single(day.Breaks).StartTime);
    }

    [Fact]
    public async Task Settings_are_inserted_once_then_updated()
    {
        var id = await app.AddUserAsync("rules-settings");
        // Id 0 shows the defaults come back without being stored.
        Assert.Equal(0, (await Service.GetSettingsAsync(id)).Id);   // unsaved defaults

        await Service.SaveSettingsAsync(new AppSettings { UserId = id, DailyTargetHours = 6, WorkFriday = false });
        // This save leaves WorkFriday unset, and Friday later reads as a work day, so the earlier
        // false was replaced, not merged.
        await Service.SaveSettingsAsync(new AppSettings { UserId = id, DailyTargetHours = 7.5, WorkSaturday = true });

        var saved = await Service.GetSettingsAsync(id);
        Assert.NotEqual(0, saved.Id);
        Assert.Equal(7.5, saved.DailyTargetHours);
        Assert.True(saved.IsWorkDay(DayOfWeek.Friday));
        Assert.True(saved.IsWorkDay(DayOfWeek.Saturday));
    }

    [Fact]
    public async Task A_vacation_day_is_kept_once_and_removed_only_by_its_owner()
    {
        var id = await app.AddUserAsync("rules-vacation");
        var other = await app.AddUserAsync("rules-vacation-other");
        // A fixed date keeps the year query independent of today.
        var date = new DateOnly(2031, 7, 14);
        await Service.AddVacationDayAsync(new VacationDay { UserId = id, Date = date, Note = "Sommer" });
        await Service.AddVacationDayAsync(new VacationDay { UserId = id, Date = date });
        // Adding the same date twice still leaves a single entry.
        var vacation = Assert.Single(await Service.GetVacationDaysAsync(id, 2031));

        // Another user passing this entry's Id leaves it in place.
        await Service.RemoveVacationDayAsync(other, vacation.Id);
        Assert.Single(await Service.GetVacationDaysAsync(id, 2031));
        await Service.RemoveVacationDayAsync(id, vacation.Id);
        Assert.Empty(await Service.GetVacationDaysAsync(id, 2031));
    }
}
