/*
 * Holds the layout's drawer open/closed state and a light colour theme built once per layout
 * instance, with one method that flips the drawer state.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace timetracker.Components.Layout;

public partial class MainLayout : LayoutComponentBase
{
    /// <summary>
    /// Starts open, and ToggleDrawer is the only code here that changes it.
    /// </summary>
    private bool _drawerOpen = true;
    private readonly MudTheme _theme;

    private void ToggleDrawer() => _drawerOpen = !_drawerOpen;

    public MainLayout()
    {
        // Assigned only in the constructor, so the theme is fixed for the layout's lifetime; only
        // light-palette colours are set.
        _theme = new MudTheme
        {
            PaletteLight = new PaletteLight
            {
                Primary = "#3F51B5",
                PrimaryDarken = "#1A237E",
                PrimaryLighten = "#7986CB",
                Secondary = "#009688",
                SecondaryDarken = "#00695C",
                AppbarBackground = "#3F51B5",
                Background = "#F4F6F9",
                DrawerBackground = "#FFFFFF",
                Surface = "#FFFFFF",
                TextPrimary = "#212121",
                TextSecondary = "#757575",
            }
        };
    }
}
