/*
 * Builds the app's root router. Each URL is matched against routable components in the Program
 * assembly. A match renders through AuthorizeRouteView with MainLayout as the default layout,
 * users who fail authorization get RedirectToLogin, and unmatched routes show NotFound. After each
 * navigation, focus moves to the first h1.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace timetracker.Components;

/// <summary>
/// Makes the whole routing tree run with interactive server rendering.
/// </summary>
[Routes.InteractiveServerRenderModeAttribute]
public class Routes : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers 0 to 12 are fixed per call site so the renderer can diff frames, so
        // keep them unique and stable when editing.
        __builder.OpenComponent<Router>(0);
        __builder.AddComponentParameter(1, "AppAssembly", typeof(Program).Assembly);
        __builder.AddComponentParameter(2, "NotFoundPage", typeof(timetracker.Components.Pages.NotFound));
        __builder.AddAttribute(3, "Found", (RenderFragment<Microsoft.AspNetCore.Components.RouteData>)(routeData => (builder) =>
        {
            builder.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeRouteView>(4);
            builder.AddComponentParameter(5, "RouteData", routeData);
            builder.AddComponentParameter(6, "DefaultLayout", typeof(timetracker.Components.Layout.MainLayout));
            builder.AddAttribute(7, "NotAuthorized", (RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)(context => (builder2) =>
            {
                builder2.OpenComponent<RedirectToLogin>(8);
                builder2.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\n        ");
            builder.OpenComponent<FocusOnNavigate>(10);
            builder.AddComponentParameter(11, "RouteData", routeData);
            // FocusOnNavigate focuses the first element matching this CSS selector.
            builder.AddComponentParameter(12, "Selector", "h1");
            builder.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    private sealed class InteractiveServerRenderModeAttribute : RenderModeAttribute
    {
        private static IComponentRenderMode ModeImpl => RenderMode.InteractiveServer;

        public override IComponentRenderMode Mode => ModeImpl;
    }
}
