// Stand-in for the time tracker's mobile REST service: the service's data, kept in memory. Users
// with their passwords and firm memberships, the login server's codes and tokens, firms with
// their status, trial end and settings, and per firm named lists of JSON records.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public sealed class User
{
    public int UserId { get; init; }
    public required string Email { get; init; }
    public required string Password { get; set; }
    public required string FullName { get; init; }
    public Dictionary<int, Membership> Firms { get; } = new();
}

public sealed record Membership(int EmployeeId, bool IsAdmin);

/// <summary>A record of a list and the server time it was last stored at (for lastsyncdate).</summary>
public sealed record Row(JsonObject Data, long Modified);

/// <summary>Named lists of JSON records, each found again by its id fields.</summary>
public class DataSet
{
    private readonly Dictionary<string, List<Row>> _lists = new(StringComparer.OrdinalIgnoreCase);

    public List<Row> List(string name) =>
        _lists.TryGetValue(name, out var list) ? list : _lists[name] = new List<Row>();

    /// <summary>Records stored at or after lastSyncDate (0: all).</summary>
    public List<JsonObject> Since(string name, long lastSyncDate) =>
        List(name).Where(r => r.Modified >= lastSyncDate).Select(r => r.Data).ToList();

    /// <summary>Stores data, replacing the record with the same values in keyFields.</summary>
    public JsonObject Put(string name, JsonObject data, params string[] keyFields)
    {
        var list = List(name);
        list.RemoveAll(r => keyFields.All(k => JsonNode.DeepEquals(r.Data[k], data[k])));
        list.Add(new Row(data, Store.Now));
        return data;
    }
}

public sealed class Firm : DataSet
{
    public const int StatusTrial = 1, StatusTrialExpired = 5;

    public int FirmId { get; init; }
    public required string FirmName { get; init; }
    /// <summary>The firm's product (plan), one of the products list.</summary>
    public int ProductId { get; init; } = 1;
    /// <summary>FirmStatus: 1 trial. Nothing here makes a firm paid (2, active).</summary>
    public int Status { get; set; } = StatusTrial;
    public DateOnly TrialEnd { get; set; }
    /// <summary>The firm's settings, as firm/{id} answers them.</summary>
    public JsonObject Settings { get; } = new();

    public bool TrialExpired => Status == StatusTrial && DateOnly.FromDateTime(DateTime.Now) > TrialEnd;
    public int ReportedStatus => TrialExpired ? StatusTrialExpired : Status;
}

public sealed class Store
{
    public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public List<User> Users { get; } = new();
    public Dictionary<int, Firm> Firms { get; } = new();
    /// <summary>Lists that belong to no firm (products).</summary>
    public DataSet Shared { get; } = new();
    public Dictionary<string, (User User, string? RedirectUri, string? ClientId, DateTime Expires)> Codes { get; } = new();
    public Dictionary<string, (User User, DateTime Expires)> Tokens { get; } = new();
    public List<JsonObject> ErrorLog { get; } = new();

    public User? FindUser(string? email) =>
        Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>The user of an Authorization header "type token"; null when unknown or expired.</summary>
    public User? UserByToken(string? authorization)
    {
        var token = authorization?.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        if (token == null || !Tokens.TryGetValue(token, out var entry))
            return null;
        if (entry.Expires > DateTime.UtcNow)
            return entry.User;
        Tokens.Remove(token);
        return null;
    }

    /// <summary>The seed: two firms in their trial (ending 30 days from now) and two users.</summary>
    public static Store Seed()
    {
        var store = new Store();
        store.Shared.Put("products", new JsonObject { ["ProductId"] = 1, ["ProductName"] = "Time Tracker" }, "ProductId");
        var trialEnd = DateOnly.FromDateTime(DateTime.Now).AddDays(30);
        var muster = store.AddFirm(101, "Muster GmbH", trialEnd);
        var beispiel = store.AddFirm(102, "Beispiel AG", trialEnd);

        var anna = new User { UserId = 1, Email = "anna@example.com", Password = "Secret123!", FullName = "Anna Muster" };
        anna.Firms[101] = new Membership(1, true);
        anna.Firms[102] = new Membership(3, false);
        var ben = new User { UserId = 2, Email = "ben@example.com", Password = "Secret123!", FullName = "Ben Beispiel" };
        ben.Firms[101] = new Membership(2, false);
        store.Users.AddRange([anna, ben]);

        foreach (var user in store.Users)
            foreach (var (firmId, membership) in user.Firms)
                store.Firms[firmId].Put("employees", new JsonObject
                {
                    ["EmployeeId"] = membership.EmployeeId, ["FullName"] = user.FullName, ["IsActive"] = true,
                }, "EmployeeId");

        muster.Put("activities", new JsonObject { ["ActivityId"] = 1, ["ActivityName"] = "Consulting", ["IsActive"] = true }, "ActivityId");
        muster.Put("clients", new JsonObject { ["ClientId"] = 1, ["ClientName"] = "Acme", ["IsActive"] = true }, "ClientId", "ProjectId");
        muster.Put("clients", new JsonObject
        {
            ["ClientId"] = 1, ["ProjectId"] = 1, ["ClientName"] = "Acme", ["ProjectName"] = "Website", ["IsActive"] = true,
        }, "ClientId", "ProjectId");
        beispiel.Put("activities", new JsonObject { ["ActivityId"] = 1, ["ActivityName"] = "Support", ["IsActive"] = true }, "ActivityId");
        beispiel.Put("clients", new JsonObject { ["ClientId"] = 1, ["ClientName"] = "Contoso", ["IsActive"] = true }, "ClientId", "ProjectId");
        return store;
    }

    private Firm AddFirm(int firmId, string name, DateOnly trialEnd)
    {
        var firm = new Firm { FirmId = firmId, FirmName = name, TrialEnd = trialEnd };
        // The firm's settings as the app's FirmResponse reads them; plain defaults.
        foreach (var flag in new[] { "IsCreateClient", "IsCreateProject", "IsViewInvoice", "IsManageInvoice", "IsShowRate", "IsBillableDefault" })
            firm.Settings[flag] = true;
        firm.Settings["ClientLabel"] = "Client";
        firm.Settings["ProjectLabel"] = "Project";
        firm.Settings["UserLabel"] = "User";
        firm.Settings["ActivityLabel"] = "Activity";
        firm.Settings["CurrencyName"] = "EUR";
        firm.Settings["CurrencySymbol"] = "€";
        firm.Settings["DateFormat"] = "dd.MM.yyyy";
        firm.Settings["TimeZone"] = "UTC";
        firm.Settings["TimeZoneInfo"] = TimeZoneInfo.Utc.ToSerializedString();
        firm.Settings["GeoLocationSetting"] = "N";
        firm.Settings["TimerRoundingHours"] = 0;
        firm.Settings["TimerRoundingMinutes"] = 0;
        firm.Settings["SageIntacctClient"] = 1;
        firm.Settings["SageIntacctProject"] = 1;
        firm.Settings["SageIntacctActivity"] = 1;
        firm.Settings["TimeEntryDescriptionLength"] = 500;
        firm.Settings["Integrations"] = new JsonArray();
        Firms[firmId] = firm;
        return firm;
    }
}
