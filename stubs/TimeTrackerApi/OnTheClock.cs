// Stand-in for the time tracker's mobile REST service: the time clock. A user's time card (clock in,
// break in/out, clock out, each stored as a segment), its summary, the positions sent with clock
// events, the firm's on-the-clock overview of its employees' time cards and timers, the timers
// themselves and the geolocation of time entries.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class OnTheClock
{
    private const string Items = "timecarditems", Positions = "timecardgeolocations", Timers = "timers";

    public static void Map(WebApplication app, RouteGroupBuilder api, Store store)
    {
        // A control call only hosts and tests make, standing in for the web app's settings page
        // (e.g. {"GeoLocationSetting":"Y"}): the given fields replace the firm's settings.
        app.MapPost("/stub/firms/{firmId:int}/settings", async (int firmId, HttpRequest request) =>
        {
            var body = await request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
            {
                if (!store.Firms.TryGetValue(firmId, out var firm))
                    return Results.NotFound(new JsonObject { ["Error"] = "No such firm" });
                foreach (var (name, value) in body)
                    firm.Settings[name] = value?.DeepClone();
                return Results.Json(firm.Settings);
            }
        });

        api.MapGet("clockInOut/TimeCard/{firmId}", (HttpContext context) =>
        {
            lock (store)
                return Card(ApiHost.CurrentFirm(context), Employee(context));
        });

        api.MapPost("clockInOut/TimeCard/{firmId}", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var employee = Employee(context);
                var open = Today(firm, employee).LastOrDefault(i => i["End"] == null);
                var isBreak = (bool?)open?["IsBreak"] == true;
                var action = (string?)ApiHost.Field(body, "Action");
                var refusal = action switch
                {
                    "CI" when open != null => "You are already clocked in.",
                    "CI" => null,
                    "BI" or "BO" or "CO" when open == null => "You are not clocked in.",
                    "BI" when isBreak => "You are already on a break.",
                    "BO" when !isBreak => "You are not on a break.",
                    "BI" or "BO" or "CO" => null,
                    _ => "Unknown time card action.",
                };
                if (refusal != null)
                    return ApiHost.Failure(refusal);

                var now = Local(DateTime.Now);
                if (open != null)
                    open["End"] = now;
                if (action != "CO")
                    firm.Put(Items, new JsonObject
                    {
                        ["Id"] = NextId(firm, Items, "Id"),
                        ["TimeCardId"] = open != null ? (int)open["TimeCardId"]! : NextId(firm, Items, "Id"),
                        ["EmployeeId"] = employee,
                        ["Start"] = now,
                        ["End"] = null,
                        ["IsBreak"] = action == "BI",
                    }, "Id");
                return ApiHost.Answer(new JsonObject());
            }
        });

        api.MapDelete("clockInOut/TimeCard/{firmId}", (HttpContext context, int timeCardId) =>
        {
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var employee = Employee(context);
                firm.List(Items).RemoveAll(r => (int?)r.Data["TimeCardId"] == timeCardId && (int?)r.Data["EmployeeId"] == employee);
                return Card(firm, employee);
            }
        });

        api.MapGet("clockInOut/TimeCardSummary/{firmId}", (HttpContext context, int empId, long fromDateEpoc, long toDateEpoc) =>
        {
            lock (store)
            {
                var from = DateTimeOffset.FromUnixTimeSeconds(fromDateEpoc).DateTime;
                var to = DateTimeOffset.FromUnixTimeSeconds(toDateEpoc).DateTime;
                var items = ApiHost.CurrentFirm(context).List(Items).Select(r => r.Data)
                    .Where(i => (int?)i["EmployeeId"] == empId && Start(i) >= from && Start(i) < to).ToList();
                return ApiHost.Answer(new JsonObject
                {
                    ["WorkedMinutes"] = items.Where(i => (bool?)i["IsBreak"] != true).Sum(Minutes),
                    ["BreakMinutes"] = items.Where(i => (bool?)i["IsBreak"] == true).Sum(Minutes),
                });
            }
        });

        api.MapPost("ClockInOut/GeoLocation/{firmId}", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                body["EmployeeId"] = Employee(context);
                body["Date"] = Local(DateTime.Today);
                body["Id"] = NextId(firm, Positions, "Id");
                firm.Put(Positions, body, "Id");
                return ApiHost.Answer(new JsonObject());
            }
        });

        api.MapGet("ClockInOut/GetOnTheClockData/{firmId}", (HttpContext context, int tab, int sortBy, int sortOrder, int employeeId) =>
        {
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var rows = new List<(JsonObject Row, int Status, int Minutes, string Name, DateTime First)>();
                foreach (var (id, name) in Employees(firm, employeeId))
                {
                    var today = Today(firm, id);
                    var open = today.LastOrDefault(i => i["End"] == null);
                    var status = open == null ? 0 : (bool?)open["IsBreak"] == true ? 2 : 1;
                    if (tab != 0 && status != (tab == 3 ? 0 : tab))
                        continue;
                    var worked = today.Where(i => (bool?)i["IsBreak"] != true).Sum(Minutes);
                    var first = today.Select(Start).DefaultIfEmpty(DateTime.MaxValue).Min();
                    rows.Add((new JsonObject
                    {
                        ["EmployeeId"] = id,
                        ["Name"] = name,
                        ["Status"] = status,
                        ["TotalTime"] = Duration(worked),
                        ["DurationLabel"] = today.Count == 0 ? "" : Time(first) + " - " + (open != null ? "Now" : Time(End(today[^1]))),
                        ["GeolocationSetting"] = firm.Settings["GeoLocationSetting"]?.DeepClone(),
                        ["GeoLocationEvents"] = new JsonArray(firm.List(Positions).Select(r => r.Data)
                            .Where(p => (int?)p["EmployeeId"] == id && (string?)p["Date"] == Local(DateTime.Today))
                            .Select(p => (JsonNode)new JsonObject
                            {
                                ["Latitude"] = p["Latitude"]?.DeepClone(), ["Longitude"] = p["Longitude"]?.DeepClone(),
                                ["TimerAction"] = p["TimerAction"]?.DeepClone(), ["LocationTime"] = p["LocationTime"]?.DeepClone(),
                                ["UserName"] = name, ["DisplayUserNameAsPin"] = true, ["TimeCardClockType"] = status.ToString(),
                            }).ToArray()),
                        ["Entries"] = new JsonArray(today.Select(i => (JsonNode)new JsonObject
                        {
                            ["ClientName"] = (bool?)i["IsBreak"] == true ? "Break" : "Clocked in",
                            ["TotalTime"] = Duration(Minutes(i)),
                            ["DurationLabel"] = Time(Start(i)) + " - " + (i["End"] == null ? "Now" : Time(End(i))),
                        }).ToArray()),
                    }, status, worked, name, first));
                }
                var sorted = Sort(rows, sortBy, sortOrder, r => r.Status, r => r.Minutes, r => r.Name, r => r.First);
                return ApiHost.Answer(new JsonObject { ["Employees"] = new JsonArray(sorted.Select(r => (JsonNode)r.Row).ToArray()) });
            }
        });

        api.MapGet("ClockInOut/GetOnTheClockTimerData/{firmId}", (HttpContext context, int tab, int sortBy, int sortOrder, int employeeId) =>
        {
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var rows = new List<(JsonObject Row, int Status, int Minutes, string Name, DateTime First)>();
                foreach (var (id, name) in Employees(firm, employeeId))
                {
                    var timers = firm.List(Timers).Select(r => r.Data).Where(t => (int?)t["EmployeeId"] == id).ToList();
                    if (timers.Count == 0 && (tab == 0 || tab == 4))
                        rows.Add((new JsonObject { ["EmployeeId"] = id, ["Name"] = name, ["IsNoTimers"] = true, ["TimerClockType"] = 4 },
                            4, 0, name, DateTime.MaxValue));
                    foreach (var timer in timers)
                    {
                        var state = (int?)timer["State"] ?? 1;
                        if (tab != 0 && tab != state)
                            continue;
                        var start = DateTime.TryParse((string?)timer["StartTime"], out var s) ? s : DateTime.Now;
                        var seconds = ((int?)timer["TotalSeconds"] ?? 0) + (state == 1 ? (int)(DateTime.Now - start).TotalSeconds : 0);
                        rows.Add((new JsonObject
                        {
                            ["EmployeeId"] = id, ["TimerId"] = timer["TimerId"]?.DeepClone(), ["Name"] = name,
                            ["ClientName"] = timer["ClientName"]?.DeepClone(), ["ActivityName"] = timer["ActivityName"]?.DeepClone(),
                            ["TotalTime"] = Duration(seconds / 60), ["DurationLabel"] = "Started " + Time(start),
                            ["TimerClockType"] = state, ["GeolocationSetting"] = firm.Settings["GeoLocationSetting"]?.DeepClone(),
                        }, state, seconds / 60, name, start));
                    }
                }
                var sorted = Sort(rows, sortBy, sortOrder, r => r.Status, r => r.Minutes, r => r.Name, r => r.First);
                return ApiHost.Answer(new JsonObject { ["Timers"] = new JsonArray(sorted.Select(r => (JsonNode)r.Row).ToArray()) });
            }
        });

        api.MapPost("{firmId}/timers", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                if (((int?)ApiHost.Field(body, "TimerId") ?? 0) == 0)
                    body["TimerId"] = NextId(firm, Timers, "TimerId");
                if (((int?)ApiHost.Field(body, "EmployeeId") ?? 0) == 0)
                    body["EmployeeId"] = Employee(context);
                firm.Put(Timers, body, "TimerId");
                return ApiHost.Answer(new JsonObject { ["TimerId"] = body["TimerId"]!.DeepClone() });
            }
        });

        api.MapDelete("{firmId}/timers/{timerId:int}", (HttpContext context, int timerId) =>
        {
            lock (store)
                return ApiHost.Answer(new JsonObject
                {
                    ["Result"] = ApiHost.CurrentFirm(context).List(Timers).RemoveAll(r => (int?)r.Data["TimerId"] == timerId) > 0,
                });
        });

        // The firm's timer rounding.
        api.MapPost("{firmId}/timer", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                firm.Settings["TimerRoundingHours"] = ApiHost.Field(body, "TimerRoundingHours")?.DeepClone();
                firm.Settings["TimerRoundingMinutes"] = ApiHost.Field(body, "TimerRoundingMinutes")?.DeepClone();
                return ApiHost.Answer(new JsonObject { ["Result"] = true });
            }
        });

        api.MapPost("{firmId}/geolocation", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
            {
                ApiHost.CurrentFirm(context).List("geolocations").Add(new Row(body, Store.Now));
                return ApiHost.Answer(new JsonObject());
            }
        });

        api.MapGet("{firmId}/geolocation", (HttpContext context, int timeEntryId) =>
        {
            lock (store)
                return ApiHost.Answer(new JsonObject
                {
                    ["GeoLocations"] = ApiHost.Array(ApiHost.CurrentFirm(context).List("geolocations").Select(r => r.Data)
                        .Where(g => (int?)ApiHost.Field(g, "TimeEntryId") == timeEntryId)),
                });
        });
    }

    /// <summary>The signed-in user's employee id in the called firm.</summary>
    private static int Employee(HttpContext context) =>
        ApiHost.CurrentUser(context).Firms[ApiHost.CurrentFirm(context).FirmId].EmployeeId;

    private static IEnumerable<(int Id, string Name)> Employees(Firm firm, int employeeId) =>
        firm.List("employees").Select(r => ((int)r.Data["EmployeeId"]!, (string?)r.Data["FullName"] ?? ""))
            .Where(e => employeeId == 0 || e.Item1 == employeeId);

    /// <summary>The employee's segments of today, and one still open from an earlier day.</summary>
    private static List<JsonObject> Today(Firm firm, int employee) =>
        firm.List(Items).Select(r => r.Data)
            .Where(i => (int?)i["EmployeeId"] == employee && (Start(i).Date == DateTime.Today || i["End"] == null)).ToList();

    /// <summary>Today's time card as the app's TimeCardResponse reads it; TimeCardId 0 when there is none.</summary>
    private static IResult Card(Firm firm, int employee)
    {
        var items = Today(firm, employee);
        return ApiHost.Answer(new JsonObject
        {
            ["UserId"] = employee,
            ["TimeCardId"] = items.Select(i => (int)i["TimeCardId"]!).LastOrDefault(),
            ["Items"] = new JsonArray(items.Select(i => (JsonNode)new JsonObject
            {
                ["TimeEntryId"] = i["Id"]!.DeepClone(),
                ["Start"] = i["Start"]!.DeepClone(),
                ["End"] = i["End"]?.DeepClone() ?? Local(DateTime.MinValue),
                ["TotalHours"] = Minutes(i) / 60,
                ["TotalMinutes"] = Minutes(i) % 60,
                ["Name"] = (bool?)i["IsBreak"] == true ? "Break" : "Clocked in",
                ["SubName"] = Start(i).ToString("dddd, MMMM dd"),
                ["IsBreak"] = i["IsBreak"]!.DeepClone(),
                ["IsClocking"] = (bool?)i["IsBreak"] != true,
            }).ToArray()),
        });
    }

    /// <summary>Rows ordered by OnTheClockSortBy (Status, TotalTime, LastName, ClockInTime, else name); sortOrder 1 descending.</summary>
    private static IEnumerable<T> Sort<T>(List<T> rows, int sortBy, int sortOrder, Func<T, int> status, Func<T, int> minutes,
        Func<T, string> name, Func<T, DateTime> first)
    {
        Func<T, IComparable> key = sortBy switch
        {
            0 => r => status(r),
            1 => r => minutes(r),
            2 => r => name(r).Split(' ').Last(),
            3 => r => first(r),
            _ => r => name(r),
        };
        return sortOrder == 1 ? rows.OrderByDescending(key).ThenBy(name) : rows.OrderBy(key).ThenBy(name);
    }

    /// <summary>The next free number of a list's id field.</summary>
    private static int NextId(Firm firm, string list, string idField) =>
        firm.List(list).Select(r => (int?)r.Data[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;

    private static string Local(DateTime time) => time.ToString("yyyy-MM-ddTHH:mm:ss");
    private static DateTime Start(JsonObject item) => DateTime.Parse((string)item["Start"]!);
    private static DateTime End(JsonObject item) => item["End"] == null ? DateTime.Now : DateTime.Parse((string)item["End"]!);
    private static int Minutes(JsonObject item) => (int)(End(item) - Start(item)).TotalMinutes;
    private static string Duration(int minutes) => $"{minutes / 60}h {minutes % 60}m";
    private static string Time(DateTime time) => time.ToString("h:mmtt", System.Globalization.CultureInfo.InvariantCulture);
}
