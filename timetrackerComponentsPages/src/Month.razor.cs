/*
 * Declares the authorised /month page, rendered interactively on the server, which calls Load with
 * _from when it initialises and describes each day as a MonthDayVm row.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using MudBlazor;
using timetracker.Data;
using timetracker.Services;

namespace timetracker.Components.Pages;

[Authorize]
[Route("/month")]
[Month.ServerRenderMode]
public partial class Month : ComponentBase
{
    protected override async Task OnInitializedAsync() => await Load(_from);

    private sealed class MonthDayVm
    {
        public DateOnly Date { get; set; }
        public TimeOnly? StartTime { get; set; }
        public TimeOnly? EndTime { get; set; }
        /// <summary>
        /// Null while no net time is known, unlike Overtime, which defaults to zero.
        /// </summary>
        public TimeSpan? Net { get; set; }
        public TimeSpan Overtime { get; set; }
        public string? HolidayName { get; set; }
        public bool IsVacation { get; set; }
        public bool IsWorkDay { get; set; }
        public bool IsToday { get; set; }
    }

    /// <summary>
    /// Applies RenderMode.InteractiveServer to the enclosing page through the
    /// Month.ServerRenderMode annotation.
    /// </summary>
    private sealed class ServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
