/*
 * Renders the anonymous /login page in code rather than markup: OnParametersSet turns the error
 * and tab query values into _error and _activeTab, and BuildRenderTree then draws a title, a
 * header and a card from those two fields. The card holds two link buttons that reload this page
 * with or without tab=register. Switching tabs is therefore a navigation that reruns
 * OnParametersSet rather than a local state change. Below the buttons, one plain HTML form posts
 * username and password to /auth/login or /auth/register, depending on _activeTab. The page itself
 * handles no submission.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace timetracker.Components.Pages;

[AllowAnonymous]
[Route("/login")]
public class Login : ComponentBase
{
    /// <summary>
    /// Inner SVG markup strings that RenderHeader, RenderForm and RenderTextField hand to MudBlazor
    /// icon parameters.
    /// </summary>
    private const string ClockIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M11.99 2C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zM12 20c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/><path d=\"M12.5 7H11v6l5.25 3.15.75-1.23-4.5-2.67z\"/>";

    private const string PersonIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm0 2c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>";

    private const string LockIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 8h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm-6 9c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2zm3.1-9H8.9V6c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2z\"/>";

    private const string LoginIcon =
        "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>";

    private const string PersonAddIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>";

    /// <summary>
    /// Bound from the error query value. OnParametersSet reads it on every parameter set, so a new
    /// query string replaces any earlier message.
    /// </summary>
    [SupplyParameterFromQuery(Name = "error")]
    public string?  ErrorParam { get; set; }

    [SupplyParameterFromQuery(Name = "tab")]
    public string?  TabParam   { get; set; }

    [Inject]
    private NavigationManager Nav { get; set; } = null!;

    private string? _error;

    // 0 = Anmelden-Tab, 1 = Registrieren-Tab
    private int _activeTab = 0;

    protected override void OnParametersSet()
    {
        // The code "invalid" becomes a fixed German message, and a missing value clears the error.
        // Any other value is URL-unescaped and shown as it is, so a value of "a%20b" is displayed
        // as "a b".
        _error     = ErrorParam switch
        {
            "invalid" => "Benutzername oder Passwort falsch.",
            null       => null,
            _          => Uri.UnescapeDataString(ErrorParam)
        };
        // Only the exact value "register" selects tab 1. Null, empty or differently cased values
        // all fall back to the login tab.
        _activeTab = TabParam == "register" ? 1 : 0;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Anmelden – Timetracker")));
        builder.CloseComponent();

        builder.OpenComponent<MudContainer>(3);
        builder.AddComponentParameter(4, "MaxWidth", MaxWidth.Small);
        builder.AddComponentParameter(5, "Class", "mt-16");
        // RenderPage is passed as the container's child fragment, so it runs when MudContainer
        // renders its content and reads _activeTab and _error at that time.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
    }

    private void RenderPage(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(2, "Spacing", 4);
        // The outer stack spaces header and card by 4. The inner stack keeps the icon and the
        // title closer together at 1.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudStack>(0);
            stack.AddComponentParameter(1, "AlignItems", (AlignItems?)AlignItems.Center);
            stack.AddComponentParameter(2, "Spacing", 1);
            stack.AddAttribute(3, "ChildContent", (RenderFragment)RenderHeader);
            stack.CloseComponent();

            stack.OpenComponent<MudPaper>(4);
            stack.AddComponentParameter(5, "Elevation", 4);
            stack.AddComponentParameter(6, "Class", "pa-6 rounded-xl");
            stack.AddComponentParameter(7, "Style", "width:100%");
            stack.AddAttribute(8, "ChildContent", (RenderFragment)RenderCard);
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudIcon>(0);
        builder.AddComponentParameter(1, "Icon", ClockIcon);
        builder.AddComponentParameter(2, "Style", "font-size:4rem; color:#1565C0");
        builder.CloseComponent();

        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "Typo", Typo.h4);
        builder.AddComponentParameter(5, "Style", "font-weight:700; color:#1565C0");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, "Timetracker")));
        builder.CloseComponent();
    }

    private void RenderCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Justify", (Justify?)Justify.Center);
        builder.AddComponentParameter(3, "Class", "mb-4");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(tabs =>
        {
            // Each tab button sits in its own region, so both RenderTabButton calls can reuse
            // sequence numbers 0 to 6 without the diff mixing up their frames.
            tabs.OpenRegion(0);
            RenderTabButton(tabs, "/login", 0, "Anmelden");
            tabs.CloseRegion();
            tabs.OpenRegion(1);
            RenderTabButton(tabs, "/login?tab=register", 1, "Registrieren");
            tabs.CloseRegion();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>(5);
        builder.AddComponentParameter(6, "Class", "mb-6");
        builder.CloseComponent();

        // The two branches use different region sequence numbers. Switching tabs therefore makes
        // the renderer replace the whole form subtree instead of patching login fields into
        // register fields.
        if (_activeTab == 0)
        {
            builder.OpenRegion(7);
            RenderForm(builder, "/auth/login", false);
            builder.CloseRegion();
        }
        else
        {
            builder.OpenRegion(8);
            RenderForm(builder, "/auth/register", true);
            builder.CloseRegion();
        }
    }

    private void RenderTabButton(RenderTreeBuilder builder, string href, int tab, string text)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Href", href);
        // The button matching _activeTab is filled and the other is text-only. Neither href
        // carries an error value, so clicking a tab also clears any message shown.
        builder.AddComponentParameter(2, "Variant", _activeTab == tab ? Variant.Filled : Variant.Text);
        builder.AddComponentParameter(3, "Color", Color.Primary);
        builder.AddComponentParameter(4, "Style", "min-width: 120px; border-radius: 20px;");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, text)));
        builder.CloseComponent();
    }

    private void RenderForm(RenderTreeBuilder builder, string action, bool register)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddComponentParameter(1, "Spacing", 3);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            if (_error != null)
            {
                // Copying the field into a local fixes which message the alert fragment shows,
                // because that fragment runs later, when MudAlert renders, not at this point.
                var error = _error;
                content.OpenComponent<MudAlert>(0);
                content.AddComponentParameter(1, "Severity", Severity.Error);
                content.AddComponentParameter(2, "Dense", true);
                content.AddAttribute(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(4, error)));
                content.CloseComponent();
            }

            // A native form with a POST action rather than an EditForm. The browser submits the
            // fields by name to the chosen auth endpoint, so no C# handler on this page runs on
            // submit.
            content.OpenElement(5, "form");
            content.AddAttribute(6, "action", action);
            content.AddAttribute(7, "method", "post");
            content.OpenComponent<MudStack>(8);
            content.AddComponentParameter(9, "Spacing", 3);
            content.AddAttribute(10, "ChildContent", (RenderFragment)(fields =>
            {
                fields.OpenRegion(0);
                // Login focuses the username field. Register instead shows minimum-length hints
                // under both fields; these are display text only and nothing here enforces them.
                RenderTextField(fields, "Benutzername", PersonIcon, "username", false,
                    autoFocus: !register, helperText: register ? "Mindestens 3 Zeichen" : null);
                fields.CloseRegion();

                fields.OpenRegion(1);
                RenderTextField(fields, "Passwort", LockIcon, "password", true,
                    autoFocus: false, helperText: register ? "Mindestens 6 Zeichen" : null);
                fields.CloseRegion();

                fields.OpenComponent<MudButton>(2);
                fields.AddComponentParameter(3, "ButtonType", ButtonType.Submit);
                fields.AddComponentParameter(4, "Variant", Variant.Filled);
                // The register flag switches the submit button's color, start icon and label,
                // while its type, size and width stay the same for both forms.
                fields.AddComponentParameter(5, "Color", register ? Color.Secondary : Color.Primary);
                fields.AddComponentParameter(6, "FullWidth", true);
                fields.AddComponentParameter(7, "Size", Size.Large);
                fields.AddComponentParameter(8, "StartIcon", register ? PersonAddIcon : LoginIcon);
                fields.AddComponentParameter(9, "Class", "mt-2");
                fields.AddAttribute(10, "ChildContent", (RenderFragment)(button =>
                    button.AddContent(11, register ? "Konto erstellen" : "Anmelden")));
                fields.CloseComponent();
            }));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    private static void RenderTextField(RenderTreeBuilder builder, string label, string icon, string name,
        bool password, bool autoFocus, string? helperText)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Adornment", Adornment.Start);
        builder.AddComponentParameter(4, "AdornmentIcon", icon);
        // Optional parameters are left out rather than set to false or null, so MudTextField keeps
        // its own defaults. Their sequence numbers stay fixed whether or not they are emitted,
        // which keeps diffs stable.
        if (password)
        {
            builder.AddComponentParameter(5, "InputType", InputType.Password);
        }
        // Name and Required are set on every field. Name carries the key passed by RenderForm,
        // "username" or "password", under which the value is meant to be posted.
        builder.AddComponentParameter(6, "name", name);
        builder.AddComponentParameter(7, "Required", true);
        if (autoFocus)
        {
            builder.AddComponentParameter(8, "AutoFocus", true);
        }
        if (helperText != null)
        {
            builder.AddComponentParameter(9, "HelperText", helperText);
        }
        builder.CloseComponent();
    }
}
