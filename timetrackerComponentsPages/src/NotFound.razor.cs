using timetracker.Components.Layout;
using Microsoft.AspNetCore.Components;

namespace timetracker.Components.Pages;

[Route("/not-found")]
[Layout(typeof(MainLayout))]
public partial class NotFound : ComponentBase
{
}
