/*
 * Drives sign-up, sign-in and the redirects of the running web app with real HTTP requests against
 * the shared AppFactory host. Each form post goes through a client that does not follow redirects,
 * so its Location header can be checked directly. A client that received the sign-in cookie keeps
 * it, which lets a later GET on the same client reach pages behind login. The tests share one
 * fixture, so each registers its own user name.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;

namespace TimeTracker.Web.Tests;

public class AuthTests(AppFactory app) : IClassFixture<AppFactory>
{
    /// <summary>
    /// Each call gives a new client with no cookies, that is, a signed-out visitor; redirects come
    /// back as responses with a Location instead of being followed.
    /// </summary>
    private HttpClient Client() => app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>
    /// Sends username and password as a URL-encoded form, the shape the login and register forms
    /// post.
    /// </summary>
    private static Task<HttpResponseMessage> Post(HttpClient client, string path, string user, string password)
        => client.PostAsync(path, new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = user, ["password"] = password }));

    [Fact]
    public async Task Register_signs_in_and_a_taken_name_goes_back_to_the_register_tab()
    {
        var client = Client();
        var res = await Post(client, "/auth/register", "erika", "sommer26");
        Assert.Equal("/", res.Headers.Location!.OriginalString);
        // Same client as the registration, so it carries the sign-in cookie and gets the week page
        // instead of a redirect.
        var week = await client.GetStringAsync("/");
        Assert.Contains("Wochensumme", week);

        // A fresh client, so the duplicate name is tried while signed out; it goes back to the
        // register tab with the error in the query.
        res = await Post(Client(), "/auth/register", "erika", "anderes1");
        Assert.StartsWith("/login?tab=register&error=", res.Headers.Location!.OriginalString);
        // Following that Location with a new client shows both the message and the register form.
        var page = await Client().GetStringAsync(res.Headers.Location!.OriginalString);
        Assert.Contains("Dieser Benutzername ist bereits vergeben.", page);
        Assert.Contains("Konto erstellen", page);
    }

    [Theory]
    [InlineData("ab", "sommer26", "Benutzername muss mindestens 3 Zeichen")]
    [InlineData("hannes", "kurz", "Passwort muss mindestens 6 Zeichen")]
    public async Task Register_rejects_short_names_and_passwords(string user, string password, string message)
    {
        var res = await Post(Client(), "/auth/register", user, password);
        // The message travels in the redirect's query string, so the expected text is escaped the
        // same way.
        Assert.Contains(Uri.EscapeDataString(message), res.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task Login_with_the_right_password_only()
    {
        // The response is not checked; this only creates the account.
        await Post(Client(), "/auth/register", "jonas", "winter26");

        // A wrong password redirects with a fixed error code, not the message text.
        var res = await Post(Client(), "/auth/login", "jonas", "falsch99");
        Assert.Equal("/login?error=invalid", res.Headers.Location!.OriginalString);
        Assert.Contains("Benutzername oder Passwort falsch.", await Client().GetStringAsync("/login?error=invalid"));

        var client = Client();
        res = await Post(client, "/auth/login", "jonas", "winter26");
        Assert.Equal("/", res.Headers.Location!.OriginalString);
        Assert.Contains("Monatszusammenfassung", await client.GetStringAsync("/month"));
    }

    [Theory]
    [InlineData("/")]
    [InlineData("/month")]
    public async Task Signed_out_users_are_sent_to_login(string path)
    {
        var res = await Client().GetAsync(path);
        Assert.Equal(HttpStatusCode.Redirect, res.StatusCode);
        // AbsolutePath drops host and query, so only the path of the redirect is compared.
        Assert.StartsWith("/login", res.Headers.Location!.AbsolutePath);
    }

    [Fact]
    public async Task Unknown_addresses_show_the_not_found_page()
    {
        Assert.Contains("Sorry, the content you are looking for does not exist.", await Client().GetStringAsync("/not-found"));
        // An address with no page returns status 404 and a body with "Not Found".
        var res = await Client().GetAsync("/gibt-es-nicht");
        Assert.Equal(HttpStatusCode.NotFound, res.StatusCode);
        Assert.Contains("Not Found", await res.Content.ReadAsStringAsync());
    }
}
