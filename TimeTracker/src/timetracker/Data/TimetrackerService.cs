/*
 * Reads and writes a user's work days, breaks, vacation days and settings through Entity Framework
 * Core, and computes a running flex-time balance. Every method creates its own short-lived context
 * from the factory and disposes it before returning, so returned entities are no longer tracked.
 * Writes therefore look rows up again, by user and date for work and vacation days or by user
 * alone for settings. GetTotalOvertimeAsync combines work days, public holidays, vacation days and
 * settings into a day-by-day comparison of worked against target hours.
 */
using Microsoft.EntityFrameworkCore;

namespace timetracker.Data;

public class TimetrackerService(IDbContextFactory<TimetrackerDbContext> factory)
{
    /// <summary>
    /// Returns the seven days from monday inclusive to monday + 7 exclusive, with breaks loaded;
    /// the date is not checked to be a Monday.
    /// </summary>
    public async Task<List<WorkDay>> GetWeekAsync(int userId, DateOnly monday)
    {
        await using var db = await factory.CreateDbContextAsync();
        return await db.WorkDays
            .Include(w => w.Breaks)
            .Where(w => w.UserId == userId && w.Date >= monday && w.Date < monday.AddDays(7))
            .OrderBy(w => w.Date)
            .ToListAsync();
    }

    public async Task UpsertWorkDayAsync(WorkDay workDay)
    {
        await using var db = await factory.CreateDbContextAsync();
        // Matches by user and date rather than Id, so the caller's Id does not choose the row.
        var existing = await db.WorkDays
            .Include(w => w.Breaks)
            .FirstOrDefaultAsync(w => w.UserId == workDay.UserId && w.Date == workDay.Date);

        if (existing == null)
        {
            // Zeroing the ids makes EF Core treat the day and its breaks as new rows with unset
            // keys, whatever ids the caller sent.
            workDay.Id = 0;
            foreach (var b in workDay.Breaks) b.Id = 0;
            db.WorkDays.Add(workDay);
        }
        else
        {
            existing.StartTime = workDay.StartTime;
            existing.EndTime = workDay.EndTime;
            // Old breaks are deleted and replaced by fresh copies, so incoming break ids are
            // ignored; clearing the collection first keeps the deleted entities out of it.
            db.BreakEntries.RemoveRange(existing.Breaks);
            existing.Breaks.Clear();
            foreach (var b in workDay.Breaks)
                existing.Breaks.Add(new BreakEntry { WorkDayId = existing.Id, StartTime = b.StartTime, EndTime = b.EndTime });
        }

        await db.SaveChangesAsync();
    }

    public async Task<AppSettings> GetSettingsAsync(int userId)
    {
        await using var db = await factory.CreateDbContextAsync();
        // Missing settings yield an unsaved default for the user, which SaveSettingsAsync later
        // inserts.
        return await db.AppSettings.FirstOrDefaultAsync(s => s.UserId == userId) ?? new AppSettings { UserId = userId };
    }

    public async Task SaveSettingsAsync(AppSettings settings)
    {
        await using var db = await factory.CreateDbContextAsync();
        var existing = await db.AppSettings.FirstOrDefaultAsync(s => s.UserId == settings.UserId);
        if (existing == null)
        {
            db.AppSettings.Add(settings);
        }
        else
        {
            existing.DailyTargetHours = settings.DailyTargetHours;
            existing.MinimumBreakMinutes = settings.MinimumBreakMinutes;
            existing.VacationDaysPerYear = settings.VacationDaysPerYear;
            existing.WorkMonday = settings.WorkMonday;
            existing.WorkTuesday = settings.WorkTuesday;
            existing.WorkWednesday = settings.WorkWednesday;
            existing.WorkThursday = settings.WorkThursday;
            existing.WorkFriday = settings.WorkFriday;
            existing.WorkSaturday = settings.WorkSaturday;
            existing.WorkSunday = settings.WorkSunday;
            existing.FlexTimeStartDate = settings.FlexTimeStartDate;
            existing.FlexTimeStartingBalanceHours = settings.FlexTimeStartingBalanceHours;
            existing.GermanState = settings.GermanState;
        }
        await db.SaveChangesAsync();
    }

    public async Task AddVacationDayAsync(VacationDay vacationDay)
    {
        await using var db = await factory.CreateDbContextAsync();
        // Adding a date already on record for the user does nothing.
        var exists = await db.VacationDays
            .AnyAsync(v => v.UserId == vacationDay.UserId && v.Date == vacationDay.Date);
        if (!exists)
        {
            vacationDay.Id = 0;
            db.VacationDays.Add(vacationDay);
            await db.SaveChangesAsync();
        }
    }

    public async Task RemoveVacationDayAsync(int userId, int id)
    {
        await using var db = await factory.CreateDbContextAsync();
        // Matching on both id and user means an id owned by another user removes nothing.
        var day = await db.VacationDays.FirstOrDefaultAsync(v => v.Id == id && v.UserId == userId);
        if (day != null)
        {
            db.VacationDays.Remove(day);
            await db.SaveChangesAsync();
        }
    }

    public async Task<TimeSpan> GetTotalOvertimeAsync(int userId, AppSettings settings)
    {
        await using var db = await factory.CreateDbContextAsync();
        // Projecting to DateOnly? lets a user with no rows give null instead of DateOnly's
        // default.
        var firstDay = await db.WorkDays
            .Where(w => w.UserId == userId)
            .OrderBy(w => w.Date)
            .Select(w => (DateOnly?)w.Date)
            .FirstOrDefaultAsync();

        // The configured start date wins over the first recorded day; with neither, or with a
        // start after today, only the starting balance is returned.
        var startDate = settings.FlexTimeStartDate ?? firstDay;
        if (startDate == null)
            return TimeSpan.FromHours(settings.FlexTimeStartingBalanceHours);

        var endDate = DateOnly.FromDateTime(DateTime.Today);
        if (startDate > endDate)
            return TimeSpan.FromHours(settings.FlexTimeStartingBalanceHours);

        // Keyed by date; ToDictionaryAsync throws if the user has two rows on one date.
        var workDays = await db.WorkDays
            .Include(w => w.Breaks)
            .Where(w => w.UserId == userId && w.Date >= startDate && w.Date <= endDate)
            .ToDictionaryAsync(w => w.Date);

        var holidaysList = await db.PublicHolidays
            .Where(h => h.Date >= startDate && h.Date <= endDate)
            .ToListAsync();
        var state = settings.GermanState;
        // A holiday with no Counties applies everywhere; otherwise it counts only when the
        // comma-split list contains the state exactly.
        var holidaySet = holidaysList
            .Where(h => string.IsNullOrEmpty(h.Counties) || (!string.IsNullOrEmpty(state) && h.Counties.Split(',').Contains(state)))
            .Select(h => h.Date)
            .ToHashSet();

        var vacationSet = await db.VacationDays
            .Where(v => v.UserId == userId && v.Date >= startDate && v.Date <= endDate)
            .Select(v => v.Date)
            .ToHashSetAsync();

        var totalOvertimeHours = (double)settings.FlexTimeStartingBalanceHours;

        // Walks every date through today inclusive. Example with an 8h target: 08:00–17:00 with a
        // 12:00–12:45 break gives 9h gross, 8.25h actual, +0.25h; an unrecorded ordinary workday
        // gives −8h.
        for (var date = startDate.Value; date <= endDate; date = date.AddDays(1))
        {
            var isWorkDay = settings.IsWorkDay(date.DayOfWeek);
            var isHoliday = holidaySet.Contains(date);
            var isVacation = vacationSet.Contains(date);
            // Holidays and vacation zero the target even on configured workdays, and any time
            // worked on a zero-target day counts fully as overtime.
            var target = (isWorkDay && !isHoliday && !isVacation) ? settings.DailyTargetHours : 0.0;

            var actual = 0.0;
            if (workDays.TryGetValue(date, out var wd) && wd.StartTime.HasValue && wd.EndTime.HasValue)
            {
                var gross = wd.EndTime.Value.ToTimeSpan() - wd.StartTime.Value.ToTimeSpan();
                // An end at or before the start, or a missing time, counts as zero hours worked.
                if (gross > TimeSpan.Zero)
                {
                    // Breaks missing a time or not ending after they start are skipped; breaks
                    // exceeding the gross span clamp the day to zero.
                    var breakTotal = wd.Breaks
                        .Where(b => b.StartTime != null && b.EndTime != null && b.EndTime > b.StartTime)
                        .Aggregate(TimeSpan.Zero, (s, b) => s + (b.EndTime!.Value.ToTimeSpan() - b.StartTime!.Value.ToTimeSpan()));
                    actual = (gross - breakTotal).TotalHours;
                    if (actual < 0) actual = 0;
                }
            }

            totalOvertimeHours += (actual - target);
        }

        return TimeSpan.FromHours(totalOvertimeHours);
    }

    public async Task<List<VacationDay>> GetVacationDaysAsync(int userId, int year)
    {
        await using var db = await factory.CreateDbContextAsync();
        return await db.VacationDays
            .Where(v => v.UserId == userId && v.Date.Year == year)
            .OrderBy(v => v.Date)
            .ToListAsync();
    }

    public async Task<List<WorkDay>> GetMonthAsync(int userId, int year, int month)
    {
        await using var db = await factory.CreateDbContextAsync();
        // The range runs from the first of the month to the first of the next, so December rolls
        // into January of year + 1; an invalid month throws.
        var from = new DateOnly(year, month, 1);
        var to = from.AddMonths(1);
        return await db.WorkDays
            .Include(w => w.Breaks)
            .Where(w => w.UserId == userId && w.Date >= from && w.Date < to)
            .OrderBy(w => w.Date)
            .ToListAsync();
    }
}
