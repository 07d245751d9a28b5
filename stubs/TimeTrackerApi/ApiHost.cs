// Stand-in for the time tracker's mobile REST service and login server: the host. It builds the
// web application on one address with a fresh seeded store, checks the token of every call of the
// mobile API, answers a firm's calls with the expired-trial message once its trial has ended, and
// maps the endpoints of each area.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class ApiHost
{
    public const string Api = "/restservice/v1/api/mobile";
    public const string Login = "/restservice/oauth2";

    /// <summary>The sentence the app looks for to open its trial-expired screen.</summary>
    public const string TrialExpiredMessage =
        "Your trial period has expired. Login to the web app to activate your subscription and continue tracking time.";

    private static readonly string[] Anonymous = ["errorlog", "forgotpassword"];

    public static WebApplication Create(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton(Store.Seed());
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        var store = app.Services.GetRequiredService<Store>();

        app.Use(async (context, next) =>
        {
            if (context.Request.Path.StartsWithSegments(Api))
            {
                IResult? refusal;
                lock (store)
                    refusal = CheckCall(context, store);
                if (refusal != null)
                {
                    await refusal.ExecuteAsync(context);
                    return;
                }
            }
            await next();
        });

        var api = app.MapGroup(Api);
        Auth.Map(app.MapGroup(Login), api, store);
        Firms.Map(api, store);
        Expenses.Map(api, store); Invoices.Map(app, api, store); Projects.Map(api, store);
        Sync.Map(api, store);
        TimeEntries.Map(api, store);
        TimeOff.Map(api, store);
        OnTheClock.Map(app, api, store);
        Schedule.Map(api, store);
        app.MapPost("/stub/firms/{firmId:int}/trialend", async (int firmId, HttpRequest request) =>
        {
            var body = await request.ReadFromJsonAsync<JsonObject>();
            if (!DateOnly.TryParseExact((string?)Field(body, "date"), "yyyy-MM-dd", out var date))
                return Results.BadRequest(new JsonObject { ["Error"] = "date must be yyyy-MM-dd" });
            lock (store)
            {
                if (!store.Firms.TryGetValue(firmId, out var firm))
                    return Results.NotFound(new JsonObject { ["Error"] = "No such firm" });
                firm.TrialEnd = date;
                return Results.Json(new JsonObject { ["FirmId"] = firmId, ["TrialEnd"] = date.ToString("yyyy-MM-dd"), ["FirmStatusId"] = firm.ReportedStatus });
            }
        });
        return app;
    }

    /// <summary>
    /// A missing or unknown token: 401. A firm the user is not in: 403. A firm whose trial has
    /// ended: the expired-trial answer. Otherwise null, with the user and firm kept for the endpoint.
    /// </summary>
    private static IResult? CheckCall(HttpContext context, Store store)
    {
        var user = store.UserByToken(context.Request.Headers.Authorization);
        // The app reports failures to errorlog also before anyone has signed in, and asks for a
        // new password when it cannot sign in.
        if (user == null && !Anonymous.Any(a => context.Request.Path.Equals(Api + "/" + a, StringComparison.OrdinalIgnoreCase)))
            return Results.Json(new JsonObject { ["Error"] = "Authorization has been denied for this request." }, statusCode: 401);
        context.Items[nameof(User)] = user;

        if (context.GetRouteValue("firmId") is not string firmText)
            return null;
        if (!int.TryParse(firmText, out var firmId) || !store.Firms.TryGetValue(firmId, out var firm) || user?.Firms.ContainsKey(firmId) != true)
            return Results.Json(new JsonObject { ["Error"] = "The user has no access to this firm." }, statusCode: 403);
        if (firm.TrialExpired)
            return Results.Json(new JsonObject
            {
                ["Success"] = false, ["ErrorMessage"] = TrialExpiredMessage, ["MessageError"] = TrialExpiredMessage, ["ServerTime"] = Store.Now,
            });
        context.Items[nameof(Firm)] = firm;
        return null;
    }

    public static User CurrentUser(HttpContext context) => (User)context.Items[nameof(User)]!;
    public static Firm CurrentFirm(HttpContext context) => (Firm)context.Items[nameof(Firm)]!;

    /// <summary>A successful answer: Success, ServerTime and the given fields.</summary>
    public static IResult Answer(JsonObject fields)
    {
        var body = new JsonObject { ["Success"] = true, ["ServerTime"] = Store.Now };
        foreach (var (name, value) in fields.ToList())
        {
            fields.Remove(name);
            body[name] = value;
        }
        return Results.Json(body);
    }

    /// <summary>A refused call the app shows: Success false and the message to show.</summary>
    public static IResult Failure(string message) =>
        Results.Json(new JsonObject { ["Success"] = false, ["MessageError"] = message, ["ServerTime"] = Store.Now });

    /// <summary>A field of a JSON body, whatever the case of its name.</summary>
    public static JsonNode? Field(JsonObject? body, string name) =>
        body?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

    public static JsonArray Array(IEnumerable<JsonObject> items) =>
        new(items.Select(i => (JsonNode)i.DeepClone()).ToArray());
}
