/*
 * Sets up the Blazor Server app: MudBlazor, a SQLite database reached through a DbContext factory,
 * the holiday API client and cookie sign-in. At startup it creates the schema if needed. Two plain
 * form endpoints handle login and registration. Both open their own context from the factory, both
 * sign in by issuing a cookie that holds the user's id and name, and both redirect back to the
 * app. Registration stores a salted PBKDF2 hash, and login checks against it using the same
 * HashPassword, so the two must keep identical parameters.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using MudBlazor.Services;
using timetracker.Components;
using timetracker.Data;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();
builder.Services.AddMudServices();

// A factory rather than a scoped context: each endpoint and service creates and disposes its own
// short-lived context.
builder.Services.AddDbContextFactory<TimetrackerDbContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("Timetracker")));
builder.Services.AddSingleton<TimetrackerService>();
// The holiday API's address is a setting (HolidayApi:BaseUrl).
builder.Services.AddHttpClient<HolidayService>(client =>
    client.BaseAddress = new Uri(builder.Configuration["HolidayApi:BaseUrl"]!));

// Requests that need a signed-in user and have none are redirected to /login.
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(options => options.LoginPath = "/login");
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();

var app = builder.Build();

// EnsureCreated creates the database and tables only when the database is absent; an existing
// database is left as it is, even if the model has changed since.
using (var scope = app.Services.CreateScope())
{
    using var db = scope.ServiceProvider.GetRequiredService<IDbContextFactory<TimetrackerDbContext>>().CreateDbContext();
    db.Database.EnsureCreated();
}

// Error status codes without a body are re-run through the /not-found page in a fresh scope.
app.UseStatusCodePagesWithReExecute("/not-found", createScopeForStatusCodePages: true);

// Authentication must run before authorization so the cookie's user is known, and antiforgery must
// come after both.
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode();

// The login page's plain HTML forms post here; they carry no antiforgery token.
app.MapPost("/auth/login", async ([FromForm] string username, [FromForm] string password,
    HttpContext http, IDbContextFactory<TimetrackerDbContext> factory) =>
{
    await using var db = await factory.CreateDbContextAsync();
    // The name is trimmed as registration trims it, so "  anna " finds "anna". The match is
    // otherwise exact.
    var user = await db.Users.FirstOrDefaultAsync(u => u.Username == username.Trim());
    // An unknown name and a wrong password give the same redirect, so the response does not say
    // which one failed.
    if (user is null || !PasswordMatches(user, password))
        return Results.Redirect("/login?error=invalid");

    await SignInAsync(http, user);
    return Results.Redirect("/");
}).DisableAntiforgery();

app.MapPost("/auth/register", async ([FromForm] string username, [FromForm] string password,
    HttpContext http, IDbContextFactory<TimetrackerDbContext> factory) =>
{
    username = username.Trim();
    string? error = null;
    // Checked after trimming: "  ab " becomes "ab", which has length 2 and fails. The messages are
    // German user texts.
    if (username.Length < 3) error = "Der Benutzername muss mindestens 3 Zeichen lang sein.";
    else if (password.Length < 6) error = "Das Passwort muss mindestens 6 Zeichen lang sein.";

    await using var db = await factory.CreateDbContextAsync();
    // The database is only asked about duplicates when both lengths passed.
    if (error is null && await db.Users.AnyAsync(u => u.Username == username))
        error = "Dieser Benutzername ist bereits vergeben.";
    if (error is not null)
        return Results.Redirect("/login?tab=register&error=" + Uri.EscapeDataString(error));

    // A fresh 16-byte salt per user makes equal passwords store different hashes.
    var salt = RandomNumberGenerator.GetBytes(16);
    var user = new User
    {
        Username = username,
        PasswordSalt = Convert.ToBase64String(salt),
        PasswordHash = Convert.ToBase64String(HashPassword(password, salt)),
    };
    db.Users.Add(user);
    // Saved before signing in, so the database has assigned user.Id by the time it goes into the
    // cookie's claims.
    await db.SaveChangesAsync();

    await SignInAsync(http, user);
    return Results.Redirect("/");
}).DisableAntiforgery();

app.Run();

static byte[] HashPassword(string password, byte[] salt)
    => Rfc2898DeriveBytes.Pbkdf2(password, salt, 100_000, HashAlgorithmName.SHA256, 32);

static bool PasswordMatches(User user, string password)
    => CryptographicOperations.FixedTimeEquals(
        HashPassword(password, Convert.FromBase64String(user.PasswordSalt)),
        Convert.FromBase64String(user.PasswordHash));

static Task SignInAsync(HttpContext http, User user)
{
    // The id claim is the numeric user id as text, and the name claim is the stored, trimmed
    // username.
    var identity = new ClaimsIdentity(
        [new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()), new Claim(ClaimTypes.Name, user.Username)],
        CookieAuthenticationDefaults.AuthenticationScheme);
    return http.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, new ClaimsPrincipal(identity));
}
