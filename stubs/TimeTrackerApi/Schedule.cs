// Stand-in for the time tracker's mobile REST service: the firm's schedule (shifts of its employees)
// and the colours a shift can take.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Schedule
{
    public static void Map(RouteGroupBuilder api, Store store)
    {
        // The colours the web app offers every firm to start with.
        foreach (var firm in store.Firms.Values)
            foreach (var (id, name, code) in new[] { (1, "Blue", "#3A99FC"), (2, "Green", "#7ED321"), (3, "Orange", "#F5A623") })
                firm.Put("schedulecolors", new JsonObject { ["Id"] = id, ["ColorName"] = name, ["ColorCode"] = code }, "Id");

        api.MapGet("{firmId}/schedule", (HttpContext context) =>
        {
            lock (store)
                return ApiHost.Answer(new JsonObject { ["Schedules"] = ApiHost.Array(ApiHost.CurrentFirm(context).Since("schedules", 0)) });
        });

        api.MapPost("{firmId}/schedule", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            if (string.IsNullOrWhiteSpace((string?)ApiHost.Field(body, "Title")))
                return ApiHost.Failure("A shift needs a title.");
            if (!DateTime.TryParse((string?)ApiHost.Field(body, "ShiftFrom"), out var from)
                || !DateTime.TryParse((string?)ApiHost.Field(body, "ShiftTo"), out var to) || to <= from)
                return ApiHost.Failure("A shift must end after it starts.");
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                if (((int?)ApiHost.Field(body, "ScheduleId") ?? 0) == 0)
                    body["ScheduleId"] = NextId(firm, "schedules", "ScheduleId");
                if (((int?)ApiHost.Field(body, "EmployeeId") ?? 0) == 0)
                    body["EmployeeId"] = ApiHost.CurrentUser(context).Firms[firm.FirmId].EmployeeId;
                firm.Put("schedules", body, "ScheduleId");
                return ApiHost.Answer(new JsonObject { ["ScheduleId"] = body["ScheduleId"]!.DeepClone() });
            }
        });
    }

    /// <summary>The next free number of a list's id field.</summary>
    private static int NextId(Firm firm, string list, string idField) =>
        firm.List(list).Select(r => (int?)r.Data[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;
}
