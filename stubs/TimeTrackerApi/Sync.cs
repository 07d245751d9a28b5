// Stand-in for the time tracker's mobile REST service: the lists the app's full and incremental
// sync read. Each answers the firm's stored records (those stored since lastsyncdate when given),
// paged with TotalRecordCount where the app asks for pages.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Sync
{
    /// <summary>Route below the API, the firm's list it reads, the answer's field.</summary>
    private static readonly (string Route, string List, string Field)[] Lists =
    [
        ("{firmId}/employees", "employees", "Employees"),
        ("{firmId}/activities", "activities", "Activities"),
        ("{firmId}/payrolls", "payrolls", "Payrolls"),
        ("{firmId}/classes", "classes", "Classes"),
        ("{firmId}/TaskIntacct", "intaccttasks", "Tasks"),
        ("{firmId}/ClassIntacct", "intacctclasses", "Classes"),
        ("{firmId}/DepartmentIntacct", "intacctdepartments", "Departments"),
        ("{firmId}/LocationIntacct", "intacctlocations", "Locations"),
        ("{firmId}/locations", "locations", "Locations"),
        ("{firmId}/taskcodes", "taskcodes", "TaskCodes"),
        ("{firmId}/litigationcodes", "litigationcodes", "LitigationCodes"),
        ("{firmId}/expensetypes", "expensetypes", "ExpenseTypes"),
        ("{firmId}/invoices", "invoices", "Invoices"),
        ("{firmId}/locks", "locks", "LockedDays"),
        ("{firmId}/schedulecolors", "schedulecolors", "ScheduleColors"),
        ("clockInOut/GetBreakRulesSetting/{firmId}/{userId}", "breakrules", "BreakRulesSettings"),
        ("{firmId}/ActivityGroups", "activitygroups", "ActivityGroups"),
        ("{firmId}/clients", "clients", "Clients"),
        ("{firmId}/timeentries", "timeentries", "TimeEntries"),
        ("{firmId}/expenses", "expenses", "ExpenseEntries"),
        ("PTO/{firmId}/timeoffentries", "timeoffentries", "TimeOffEntries"),
        ("{firmId}/timers", "timers", "Timers"),
    ];

    public static void Map(RouteGroupBuilder api, Store store)
    {
        foreach (var (route, list, field) in Lists)
            api.MapGet(route, (HttpContext context) =>
            {
                lock (store)
                    return Page(context.Request.Query, field, ApiHost.CurrentFirm(context).Since(list, Number(context.Request.Query["lastsyncdate"])));
            });

        api.MapGet("products", (HttpContext context) =>
        {
            lock (store)
                return Page(context.Request.Query, "Products", store.Shared.Since("products", 0));
        });

        // Time-off codes are asked for with a body: LastSyncDate, EmployeeIds (comma-joined). The codes
        // every one of the employees has (a code's EmployeeIds; without them, everyone's), for several
        // employees only the non-accruing ones; no employees: all codes.
        api.MapPost("PTO/{firmId}/timeoffCodes", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            var ids = ((string?)ApiHost.Field(body, "EmployeeIds") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            lock (store)
                return ApiHost.Answer(new JsonObject
                {
                    ["TimeOffCodes"] = ApiHost.Array(ApiHost.CurrentFirm(context).Since("timeoffcodes", (long?)ApiHost.Field(body, "LastSyncDate") ?? 0)
                        .Where(c => ids.All(id => (c["EmployeeIds"] as JsonArray)?.Any(e => (int?)e == id) != false)
                            && !(ids.Count > 1 && (bool?)c["IsTrackAccruals"] == true))),
                });
        });
    }

    /// <summary>All records, or with page (from 1) and limit the page's records and TotalRecordCount.</summary>
    private static IResult Page(IQueryCollection query, string field, List<JsonObject> records)
    {
        var answer = new JsonObject();
        if (query.ContainsKey("page"))
        {
            var limit = (int)Math.Max(1, Number(query["limit"], int.MaxValue));
            answer["TotalRecordCount"] = records.Count;
            records = records.Skip((int)Math.Min(int.MaxValue, (Math.Max(1, Number(query["page"], 1)) - 1) * limit)).Take(limit).ToList();
        }
        answer[field] = ApiHost.Array(records);
        return ApiHost.Answer(answer);
    }

    private static long Number(string? text, long otherwise = 0) => long.TryParse(text, out var n) ? n : otherwise;
}
