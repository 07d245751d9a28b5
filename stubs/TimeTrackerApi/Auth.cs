// Stand-in for the time tracker's login server (OAuth2 authorization-code flow: authorize, token)
// and the mobile REST service's account calls (changepassword, forgotpassword, logout, errorlog).
using System.Net;
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Auth
{
    public const string WrongLogin = "The user name or password is incorrect.";
    private const int TokenSeconds = 14 * 24 * 3600;

    public static void Map(RouteGroupBuilder login, RouteGroupBuilder api, Store store)
    {
        login.MapGet("authorize", (HttpRequest request) =>
            Form(request.Query.ToDictionary(q => q.Key, q => q.Value.ToString()), null));

        login.MapPost("authorize", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var hidden = form.Where(f => f.Key is not ("username" or "password")).ToDictionary(f => f.Key, f => f.Value.ToString());
            string code;
            lock (store)
            {
                var user = store.FindUser(form["username"]);
                if (user == null || user.Password != form["password"])
                    return Form(hidden, WrongLogin);
                code = Guid.NewGuid().ToString("N");
                // No clients are registered here, so any client_id and redirect_uri are stored as
                // sent, whereas an OAuth2 server matches them against a registered client before
                // issuing a code.
                store.Codes[code] = (user, form["redirect_uri"].ToString(), form["client_id"].ToString(), DateTime.UtcNow.AddMinutes(5));
            }
            var redirect = form["redirect_uri"].ToString();
            var state = form["state"].ToString();
            return Results.Redirect(redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code
                + (state.Length > 0 ? "&state=" + Uri.EscapeDataString(state) : ""));
        });

        login.MapPost("token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            lock (store)
            {
                var code = form["code"].ToString();
                // A token request without redirect_uri still passes here even when the authorize
                // request carried one, which OAuth2 (RFC 6749) requires to be repeated. The error
                // body also uses an Error field with a sentence rather than the standard error
                // code.
                if (form["grant_type"] != "authorization_code" || !store.Codes.Remove(code, out var grant) || grant.Expires < DateTime.UtcNow
                    || (form.ContainsKey("redirect_uri") && form["redirect_uri"] != grant.RedirectUri)
                    || form["client_id"].ToString() != grant.ClientId)
                    return Results.Json(new JsonObject { ["Error"] = "The authorization code is invalid or expired." }, statusCode: 400);
                var token = Guid.NewGuid().ToString("N");
                store.Tokens[token] = (grant.User, DateTime.UtcNow.AddSeconds(TokenSeconds));
                // Success is what the app's token response is checked by.
                return Results.Json(new JsonObject
                {
                    ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = TokenSeconds, ["Success"] = true,
                });
            }
        });

        api.MapPost("changepassword", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            var current = (string?)ApiHost.Field(body, "CurrentPassword");
            var next = (string?)ApiHost.Field(body, "NewPassword");
            lock (store)
            {
                var user = ApiHost.CurrentUser(context);
                if (user.Password != current)
                    return ApiHost.Failure("The current password is incorrect.");
                if (string.IsNullOrWhiteSpace(next))
                    return ApiHost.Failure("The new password must not be empty.");
                user.Password = next;
                return ApiHost.Answer(new JsonObject { ["Result"] = true });
            }
        });

        // The temporary password goes out by email; here to the console.
        api.MapPost("forgotpassword", async (HttpContext context, ILogger<Store> log) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var user = store.FindUser((string?)ApiHost.Field(body, "Email"));
                if (user == null)
                    return ApiHost.Failure("No user is registered with this email address.");
                user.Password = "Tmp-" + Guid.NewGuid().ToString("N")[..8];
                log.LogWarning("email to {Email}: your temporary password is {Password}", user.Email, user.Password);
                return ApiHost.Answer(new JsonObject());
            }
        });

        api.MapPost("logout", (HttpContext context) =>
        {
            var token = context.Request.Headers.Authorization.ToString().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries).Last();
            lock (store)
                store.Tokens.Remove(token);
            return ApiHost.Answer(new JsonObject { ["Result"] = true });
        });

        api.MapPost("errorlog", async (HttpContext context, ILogger<Store> log) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            log.LogWarning("errorlog from {User}: {Error}", (string?)ApiHost.Field(body, "UserInfo"), (string?)ApiHost.Field(body, "ErrorInfo"));
            lock (store)
                store.ErrorLog.Add(body);
            return ApiHost.Answer(new JsonObject());
        });
    }

    /// <summary>The sign-in page: user name, password, the request's values as hidden fields.</summary>
    private static IResult Form(Dictionary<string, string> hidden, string? message)
    {
        var fields = string.Concat(hidden.Select(h =>
            $"<input type=\"hidden\" name=\"{WebUtility.HtmlEncode(h.Key)}\" value=\"{WebUtility.HtmlEncode(h.Value)}\">\n"));
        var html = "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>\n<h1>Sign in</h1>\n"
            + (message == null ? "" : $"<p class=\"error\">{WebUtility.HtmlEncode(message)}</p>\n")
            + "<form method=\"post\">\n" + fields
            + "<label>User name <input type=\"email\" name=\"username\"></label>\n"
            + "<label>Password <input type=\"password\" name=\"password\"></label>\n"
            + "<button type=\"submit\">Sign in</button>\n</form>\n</body></html>\n";
        return Results.Content(html, "text/html; charset=utf-8");
    }
}
