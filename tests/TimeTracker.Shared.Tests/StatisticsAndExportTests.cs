/*
 * Checks that the statistics helpers total work time per week and per day, and that the CSV export
 * writes one row per session, using items with fixed time entries or a session started now.
 */
using System;
using System.Linq;
using Xunit;

namespace TimeTracker.Shared.Tests
{
    public class StatisticsAndExportTests
    {
        [Fact]
        public void WeekTotals_CountThisAndLastWeekOnly()
        {
            var today = DateTime.Today;
            var item = new Item();
            item.AddTime(today.AddHours(1), today.AddHours(3.5));
            item.AddTime(today.AddDays(-7).AddHours(1), today.AddDays(-7).AddHours(2));
            item.AddTime(today.AddDays(-14).AddHours(1), today.AddDays(-14).AddHours(5));

            // Only today's 2.5 hours fall in this week, shown as "02:30". The entry 7 days back
            // counts for last week, and the one 14 days back is in neither.
            Assert.Equal("02:30", StatisticsService.GetThisWeekTotalWorkTime(item));
            Assert.Equal("01:00", StatisticsService.GetLastWeekTotalWorkTime(item));

            // Monday first: Monday is index 0, Sunday index 6.
            var byDay = StatisticsService.GetThisWeekWorkTimeByDay(item);
            // DayOfWeek puts Sunday at 0, so Sunday gives (0+6)%7 = 6 and Monday gives (1+6)%7 =
            // 0.
            int todayIndex = ((int)today.DayOfWeek + 6) % 7;
            Assert.Equal(Enumerable.Range(0, 7).Select(i => i == todayIndex ? "02:30" : "00:00"), byDay);
        }

        [Fact]
        public void DayStatistics_CountARunningSessionOnlyFromItsStartDay()
        {
            var manager = Host.FreshManager();
            manager.AddItem("Focus");
            var item = manager.GetItem(0);
            item.Start();

            // The range covers three days (two days ago, yesterday and today), giving days[0] to
            // days[2].
            var days = StatisticsService.GetTaskStatisticByDay(item, DateTime.Today.AddDays(-2), DateTime.Today);

            Assert.Equal(new[] { TimeSpan.Zero, TimeSpan.Zero }, days.Take(2).Select(d => d.ElapsedTime));
            Assert.True(days[2].ElapsedTime > TimeSpan.Zero);
            // A session started today adds no hours to a range that ends yesterday.
            Assert.Equal(0, StatisticsService.GetTotalHour(item, DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1)));
        }

        [Fact]
        public void ExportToCSV_WritesOneRowPerSessionRunningOnesEndingNow()
        {
            Host.FreshManager();
            // The export reads through IoCService.ItemManager, so its existing items are removed
            // there before the two new ones are added.
            var manager = IoCService.ItemManager;
            foreach (var old in manager.RetrieveItems().ToList())
            {
                manager.RemoveItem(old);
            }
            manager.AddItem("Writing");
            manager.AddItem("Reading");
            manager.GetItem(0).AddTime(new DateTime(2026, 3, 1, 9, 0, 0), new DateTime(2026, 3, 1, 10, 30, 0));
            manager.GetItem(1).Start();

            // The output ends with a newline, so the split leaves an empty last element, which
            // rows[3] checks.
            var rows = ExportService.ExportToCSV().Split(Environment.NewLine);

            Assert.Equal("Name,Start,End", rows[0]);
            Assert.Equal("Writing,03/01/2026 09:00:00,03/01/2026 10:30:00", rows[1]);
            var running = rows[2].Split(',');
            Assert.Equal("Reading", running[0]);
            // A session that is still running is exported with the current time as its end, parsed
            // here with the invariant culture.
            Assert.True(DateTime.Now - DateTime.Parse(running[2], System.Globalization.CultureInfo.InvariantCulture) < TimeSpan.FromMinutes(1));
            Assert.Equal("", rows[3]);
        }
    }
}
