// Stand-in for the time tracker's mobile REST service: time off (PTO). The firm's time-off codes
// (Unpaid leave only the first employee's), the payrolls time off is booked to, settings (the days
// of the week no time off is taken on), saving time-off entries (one per
// employee and day; new ones Pending, checked against the codes, the days off and the hours), and
// changing their statuses.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class TimeOff
{
    private const int Pending = 1, Canceled = 5;

    public static void Map(RouteGroupBuilder api, Store store)
    {
        foreach (var firm in store.Firms.Values)
        {
            firm.Settings["IsTimeOffEnabled"] = true;
            var id = 1;
            foreach (var (name, paid) in new[] { ("Vacation", true), ("Sick leave", true), ("Unpaid leave", false) })
                firm.Put("timeoffcodes", new JsonObject
                {
                    ["TimeOffCodeId"] = id++, ["TimeOffCodeName"] = name, ["IsPaid"] = paid, ["IsAllowOutAccrual"] = !paid, ["AvailableHours"] = paid ? "80" : "0",
                    // The employees who have the code (none: every employee).
                    ["EmployeeIds"] = paid ? null : new JsonArray(firm.List("employees")[0].Data["EmployeeId"]!.DeepClone()),
                }, "TimeOffCodeId");
        }

        api.MapPost("PTO/{firmId}/timeoffpayrolls", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
                return ApiHost.Answer(new JsonObject
                {
                    ["TimeOffPayrolls"] = ApiHost.Array(ApiHost.CurrentFirm(context).Since("payrolls", (long?)ApiHost.Field(body, "LastSyncDate") ?? 0)),
                });
        });

        api.MapGet("PTO/{firmId}/timeoffsettings", () =>
            ApiHost.Answer(new JsonObject { ["DaysOfWeekOff"] = new JsonArray(0, 6), ["HoursPerDay"] = 8 }));

        api.MapPost("PTO/{firmId}/timeoffentries", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var entries = (ApiHost.Field(body, "TimeOffEntries") as JsonArray ?? []).OfType<JsonObject>().Select(e => (JsonObject)e.DeepClone()).ToList();
                if (entries.Count == 0)
                    return ApiHost.Failure("No time off entries were sent.");
                foreach (var entry in entries)
                {
                    var error = Check(firm, entry);
                    if (error != null)
                        return ApiHost.Failure(error);
                }
                foreach (var entry in entries)
                {
                    var id = (int?)ApiHost.Field(entry, "TimeOffId") ?? 0;
                    if (id == 0)
                    {
                        entry["TimeOffId"] = NewId(firm, "timeoffentries", "TimeOffId");
                        entry["TimeOffStatusId"] = Pending;
                    }
                    entry["ActionBy"] = ApiHost.CurrentUser(context).Firms[firm.FirmId].EmployeeId;
                    entry["IsPaid"] = (bool?)Code(firm, entry)?["IsPaid"] ?? false;
                    firm.Put("timeoffentries", entry, "TimeOffId");
                }
                return ApiHost.Answer(new JsonObject { ["TimeOffEntries"] = ApiHost.Array(entries) });
            }
        });

        api.MapPost("PTO/{firmId}/timeoffstatusentries", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            var status = (int?)ApiHost.Field(body, "Status") ?? 0;
            var ids = ((string?)ApiHost.Field(body, "TimeOffIds") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var entries = firm.List("timeoffentries").Select(r => r.Data).Where(e => ids.Contains((int?)e["TimeOffId"] ?? 0)).ToList();
                if (entries.Count != ids.Count)
                    return ApiHost.Failure("A time off entry does not exist.");
                if (status is < Pending or > Canceled)
                    return ApiHost.Failure("Unknown status.");
                foreach (var entry in entries)
                {
                    var changed = (JsonObject)entry.DeepClone();
                    changed["TimeOffStatusId"] = status;
                    changed["RejectDescription"] = (string?)ApiHost.Field(body, "RejectDescription");
                    firm.Put("timeoffentries", changed, "TimeOffId");
                }
                return ApiHost.Answer(new JsonObject());
            }
        });
    }

    private static JsonObject? Code(Firm firm, JsonObject entry) =>
        firm.List("timeoffcodes").Select(r => r.Data).FirstOrDefault(c => (int?)c["TimeOffCodeId"] == ((int?)ApiHost.Field(entry, "TimeOffCodeId") ?? 0));

    /// <summary>Why the entry cannot be saved, or null.</summary>
    private static string? Check(Firm firm, JsonObject entry)
    {
        if (Code(firm, entry) == null)
            return "The time off code is required.";
        if (((int?)ApiHost.Field(entry, "EmployeeId") ?? 0) == 0)
            return "The employee is required.";
        var day = DateTimeOffset.FromUnixTimeSeconds((long?)ApiHost.Field(entry, "TimeOffDateEpoc") ?? 0).UtcDateTime;
        if (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
            return $"You cannot make a time off entry for a {day.DayOfWeek}";
        var minutes = ((int?)ApiHost.Field(entry, "Hours") ?? 0) * 60 + ((int?)ApiHost.Field(entry, "Minutes") ?? 0);
        return minutes <= 0 ? "The hours of a time off entry must be greater than zero." : null;
    }

    /// <summary>The next free number of a list's id field.</summary>
    private static int NewId(Firm firm, string list, string idField) =>
        firm.List(list).Select(r => (int?)r.Data[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;
}
