/*
 * Declares the anonymously reachable /login page, rendered interactively on the server, which
 * binds the error and tab query-string values into ErrorParam and TabParam.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace timetracker.Components.Pages;

[AllowAnonymous]
[Route("/login")]
[Login.ServerRenderMode]
public partial class Login : ComponentBase
{
    /// <summary>
    /// Null when the query string has no error key.
    /// </summary>
    [SupplyParameterFromQuery(Name = "error")]
    public string? ErrorParam { get; set; }

    [SupplyParameterFromQuery(Name = "tab")]
    public string? TabParam { get; set; }

    protected override void OnParametersSet()
    {

    }

    private sealed class ServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
