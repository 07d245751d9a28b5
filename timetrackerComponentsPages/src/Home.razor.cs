/*
 * Loads today's work day for the current UserId when the page initialises, or builds an empty one
 * if no record exists. DayVm holds it in editable form and computes gross, break and net work
 * times from nullable start and end values. ToWorkDay maps it back to a WorkDay entity.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using System.Data.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using MudBlazor;
using timetracker.Data;

namespace timetracker.Components.Pages;

[Authorize]
[Route("/")]
[Home.ServerRenderMode]
public partial class Home : ComponentBase
{
    /// <summary>
    /// Null until OnInitializedAsync has finished its query, so anything reading it must allow for
    /// null before the first load.
    /// </summary>
    private DayVm? day;
    private bool saving, dirty;

    protected override async Task OnInitializedAsync()
    {
        day = await CreateDayVm(DateOnly.FromDateTime(DateTime.Now));
    }

    private async Task<DayVm> CreateDayVm(DateOnly date)
    {
        // A fresh context per call, disposed asynchronously on return, so no tracked entities
        // outlive this query.
        await using var db = Factory.CreateDbContext();
        var wd = await db.WorkDays.Include(d => d.Breaks.OrderBy(b => b.Start))
            .FirstOrDefaultAsync(d => d.UserId == UserId && d.Date == date);
        // When no row matches, wd is null and the result has Id 0, the requested date, and no
        // times or breaks.
        return DayVm.From(wd, date, UserId);
    }

    private sealed class DayVm
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public DateOnly Date { get; set; }
        public TimeSpan? Start { get; set; }
        public TimeSpan? End { get; set; }
        public List<BreakVm> Breaks { get; set; } = [];
        public TimeSpan? GrossWork => Start.HasValue && End.HasValue ? End.Value - Start.Value : null;
        /// <summary>
        /// Only breaks with both ends set count, so 12:00–12:30 plus an open 15:00 break gives 30
        /// minutes.
        /// </summary>
        public TimeSpan TotalBreakTime => Breaks
            .Where(b => b.Start.HasValue && b.End.HasValue)
            .Select(b => b.End!.Value - b.Start!.Value)
            .Aggregate(TimeSpan.Zero, (a, b) => a + b);
        /// <summary>
        /// With 08:00–17:00 and 45 minutes of breaks, net work is 8:15. It stays null while either
        /// day bound is missing.
        /// </summary>
        public TimeSpan? NetWork => GrossWork.HasValue ? GrossWork.Value - TotalBreakTime : null;

        public static DayVm From(WorkDay? wd, DateOnly date, int userId) => new()
        {
            Id = wd?.Id ?? 0,
            UserId = wd?.UserId ?? userId,
            Date = wd?.Date ?? date,
            Start = wd?.Start,
            End = wd?.End,
            Breaks = wd is null ? [] : wd.Breaks.OrderBy(b => b.Start).Select(b => new BreakVm
            {
                Id = b.Id,
                Start = b.Start,
                End = b.End
            }).ToList()
        };

        /// <summary>
        /// Breaks without a Start are dropped, while a break with a Start but no End is kept.
        /// </summary>
        public WorkDay ToWorkDay() => new()
        {
            Id = Id,
            UserId = UserId,
            Date = Date,
            Start = Start,
            End = End,
            Breaks = [.. Breaks.Where(b => b.Start.HasValue).Select(b => new WorkBreak
            {
                Id = b.Id,
                Start = b.Start,
                End = b.End
            })]
        };
    }

    private sealed class BreakVm
    {
        public int Id { get; set; }
        public TimeSpan? Start { get; set; }
        public TimeSpan? End { get; set; }
        public TimeSpan? Duration => Start.HasValue && End.HasValue ? End.Value - Start.Value : null;
    }

    private sealed class ServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
