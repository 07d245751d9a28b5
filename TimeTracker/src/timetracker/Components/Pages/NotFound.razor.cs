/*
 * Renders a fixed not-found page at /not-found within the main layout, emitting its heading and
 * message as static markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using timetracker.Components.Layout;

namespace timetracker.Components.Pages;

[Route("/not-found")]
[Layout(typeof(MainLayout))]
public class NotFound : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Constant sequence numbers let the renderer match each markup block between renders.
        builder.AddMarkupContent(0, "<h3>Not Found</h3>\n");
        builder.AddMarkupContent(1, "<p>Sorry, the content you are looking for does not exist.</p>");
    }
}
