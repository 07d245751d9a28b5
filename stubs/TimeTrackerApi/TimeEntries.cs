// Stand-in for the time tracker's mobile REST service: time entries and breaks. Posted entries are
// stored (new ones get an id and the status Pending; an entry with IsActive false stays stored as
// deleted), checked against the firm's locked days and required fields; batch calls change the
// status of entries (submit, revert, reject with its note, approve, delete). Each firm gets its
// break rules, task codes and payrolls (which an entry may name) and the team's example entries of this week.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class TimeEntries
{
    /// <summary>Entry statuses (the app's EntryStatus).</summary>
    private const int Pending = 1, Submitted = 2, Rejected = 3, Approved = 4;

    public static void Map(RouteGroupBuilder api, Store store)
    {
        foreach (var firm in store.Firms.Values)
            Seed(firm);

        api.MapPost("{firmId}/timeentries", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var answers = new JsonArray();
                foreach (var entry in (ApiHost.Field(body, "TimeEntries") as JsonArray ?? []).OfType<JsonObject>())
                    answers.Add(Save(firm, ApiHost.CurrentUser(context).Firms[firm.FirmId].EmployeeId, (JsonObject)entry.DeepClone()));
                return ApiHost.Answer(new JsonObject { ["TimeEntries"] = answers });
            }
        });

        api.MapPost("{firmId}/batch/{status}", async (HttpContext context, string status) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var answers = new JsonArray();
                foreach (var item in (ApiHost.Field(body, "TimeEntries") as JsonArray ?? []).OfType<JsonObject>())
                {
                    var id = (int?)ApiHost.Field(item, "TimeEntryId") ?? 0;
                    var entry = Find(firm, id);
                    var error = entry == null ? (1008, "The time entry does not exist.")
                        : IsLocked(firm, entry) ? (1010, "The day of this entry is locked.")
                        : Change(entry, status, (string?)ApiHost.Field(item, "RejectionNote"));
                    if (error.Item1 == 0)
                        firm.Put("timeentries", entry!, "TimeEntryId");
                    answers.Add(new JsonObject { ["ErrorId"] = error.Item1, ["ErrorMessage"] = error.Item2, ["TimeEntryId"] = id });
                }
                return ApiHost.Answer(new JsonObject { ["TimeEntries"] = answers });
            }
        });
    }

    /// <summary>Stores one posted entry; the answer carries its id, reference and status, or the error.</summary>
    private static JsonObject Save(Firm firm, int employeeId, JsonObject entry)
    {
        var id = (int?)ApiHost.Field(entry, "TimeEntryId") ?? 0;
        var answer = new JsonObject { ["ErrorId"] = 0, ["ReferenceId"] = (int?)ApiHost.Field(entry, "ReferenceId") ?? 0 };
        var old = Find(firm, id);
        var error = id > 0 && old == null ? (1008, "The time entry does not exist.")
            : IsLocked(firm, entry) || (old != null && IsLocked(firm, old)) ? (1010, "The day of this entry is locked.")
            : old != null && (int?)old["TimeEntryStatusId"] == Approved ? (1011, "An approved time entry cannot be changed.")
            : Missing(firm, entry);
        if (error.Item1 != 0)
        {
            answer["ErrorId"] = error.Item1;
            answer["ErrorMessage"] = error.Item2;
            answer["TimeEntryId"] = id;
            return answer;
        }
        if (old == null)
        {
            id = NewId(firm, "timeentries", "TimeEntryId");
            entry["TimeEntryStatusId"] = Pending;
        }
        else
            entry["TimeEntryStatusId"] = old["TimeEntryStatusId"]?.DeepClone();
        entry["TimeEntryId"] = id;
        if (((int?)ApiHost.Field(entry, "EmployeeId") ?? 0) == 0)
            entry["EmployeeId"] = employeeId;
        entry["IsOffline"] = false;
        entry["IsActive"] = (bool?)ApiHost.Field(entry, "IsActive") ?? true;
        entry["ClientName"] = (string?)ApiHost.Field(entry, "ClientName") ?? Name(firm, "clients", "ClientId", entry, "ClientName");
        entry["ActivityName"] = (string?)ApiHost.Field(entry, "ActivityName") ?? Name(firm, "activities", "ActivityId", entry, "ActivityName");
        firm.Put("timeentries", entry, "TimeEntryId");
        answer["TimeEntryId"] = id;
        answer["TimeEntryStatusId"] = entry["TimeEntryStatusId"]?.DeepClone();
        return answer;
    }

    /// <summary>A time entry needs a client, an activity and some time; a break only its time.</summary>
    private static (int, string?) Missing(Firm firm, JsonObject entry)
    {
        var minutes = ((int?)ApiHost.Field(entry, "TotalHour") ?? 0) * 60 + ((int?)ApiHost.Field(entry, "TotalMinute") ?? 0);
        if ((bool?)ApiHost.Field(entry, "IsActive") == false)
            return (0, null);
        if (minutes <= 0)
            return (1001, "Total time must be greater than zero.");
        if ((bool?)ApiHost.Field(entry, "IsBreakEntry") == true)
            return (0, null);
        if (Name(firm, "clients", "ClientId", entry, "ClientName") == null)
            return (1002, "The client is required.");
        if (Name(firm, "activities", "ActivityId", entry, "ActivityName") == null)
            return (1003, "The activity is required.");
        return (0, null);
    }

    private static (int, string?) Change(JsonObject entry, string status, string? note)
    {
        var current = (int?)entry["TimeEntryStatusId"] ?? Pending;
        switch (status.ToLowerInvariant())
        {
            case "submit" when current is Pending or Rejected: entry["TimeEntryStatusId"] = Submitted; break;
            case "unsubmit" or "revert" when current != Pending: entry["TimeEntryStatusId"] = Pending; break;
            case "reject" when current is Submitted or Approved:
                entry["TimeEntryStatusId"] = Rejected;
                entry["RejectionNote"] = note;
                break;
            case "approve" or "approveall" when current is Submitted or Pending: entry["TimeEntryStatusId"] = Approved; break;
            case "delete" when current != Approved: entry["IsActive"] = false; break;
            default: return (1012, $"The entry cannot be changed by {status}.");
        }
        return (0, null);
    }

    private static JsonObject? Find(Firm firm, int id) =>
        id <= 0 ? null : firm.List("timeentries").Select(r => r.Data).FirstOrDefault(e => (int?)e["TimeEntryId"] == id)?.DeepClone() as JsonObject;

    /// <summary>Whether the entry's day is one of the firm's locked days (locks: LockedDays' Value).</summary>
    private static bool IsLocked(Firm firm, JsonObject entry)
    {
        var day = DateTimeOffset.FromUnixTimeSeconds((long?)ApiHost.Field(entry, "TimeEntryDate") ?? 0).UtcDateTime.Date;
        return firm.List("locks").Any(r => DateTime.TryParse((string?)r.Data["Value"], out var locked) && locked.Date == day);
    }

    /// <summary>The name of the record the entry's id field points to; null when there is none.</summary>
    private static string? Name(Firm firm, string list, string idField, JsonObject entry, string nameField)
    {
        var id = (int?)ApiHost.Field(entry, idField) ?? 0;
        return id == 0 ? null : firm.List(list).Select(r => r.Data)
            .FirstOrDefault(r => (int?)r[idField] == id && (idField != "ClientId" || ((int?)r["ProjectId"] ?? 0) == 0))?[nameField]?.ToString();
    }

    private static void Seed(Firm firm)
    {
        firm.Settings["IsTimeEntryApprovalProcess"] = true;
        firm.Settings["IsCreateTimeEntryForTeam"] = true;
        firm.Settings["IsPayroll"] = true;
        foreach (var (id, name) in new[] { (1, "L110 Fact Investigation/Development"), (2, "L120 Analysis/Strategy") })
            firm.Put("taskcodes", new JsonObject { ["TaskCodeId"] = id, ["TaskCodeName"] = name }, "TaskCodeId");
        foreach (var (id, name) in new[] { (1, "Hourly"), (2, "Overtime") })
            firm.Put("payrolls", new JsonObject { ["PayrollId"] = id, ["PayrollName"] = name }, "PayrollId");
        foreach (var employee in firm.List("employees").Select(r => r.Data))
            employee["EmployeeType"] = 1;
        firm.Put("breakrules", new JsonObject
        {
            ["Id"] = 1, ["BreakRuleId"] = 1, ["BreakRuleName"] = "Lunch break", ["BreakType"] = 0, ["BreakMinutes"] = 30, ["IsPaid"] = false,
        }, "Id");
        firm.Put("breakrules", new JsonObject
        {
            ["Id"] = 2, ["BreakRuleId"] = 2, ["BreakRuleName"] = "Coffee break", ["BreakType"] = 0, ["BreakMinutes"] = 15, ["IsPaid"] = true,
        }, "Id");

        // This week's entries of the team (Monday on): two of the first employee, one of each other.
        var monday = DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7));
        var client = firm.List("clients").Select(r => r.Data).FirstOrDefault();
        var activity = firm.List("activities").Select(r => r.Data).FirstOrDefault();
        if (client == null || activity == null)
            return;
        var day = 0;
        foreach (var employee in firm.List("employees").Select(r => r.Data).ToList())
            for (int i = 0, count = day == 0 ? 2 : 1; i < count; i++, day++)
                firm.Put("timeentries", new JsonObject
                {
                    ["TimeEntryId"] = NewId(firm, "timeentries", "TimeEntryId"), ["EmployeeId"] = employee["EmployeeId"]?.DeepClone(),
                    ["ClientId"] = client["ClientId"]?.DeepClone(), ["ClientName"] = client["ClientName"]?.DeepClone(),
                    ["ActivityId"] = activity["ActivityId"]?.DeepClone(), ["ActivityName"] = activity["ActivityName"]?.DeepClone(),
                    ["Description"] = "Example entry", ["TimeEntryDate"] = new DateTimeOffset(monday.AddDays(day % 5)).ToUnixTimeSeconds(),
                    ["TotalHour"] = 2 + i, ["TotalMinute"] = 30, ["TimeEntryStatusId"] = i == 0 ? Pending : Submitted, ["IsActive"] = true,
                }, "TimeEntryId");
    }

    /// <summary>The next free number of a list's id field.</summary>
    private static int NewId(Firm firm, string list, string idField) =>
        firm.List(list).Select(r => (int?)r.Data[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;
}
