// Stand-in for the time tracker's mobile REST service: new clients and projects (rows of the
// firm's "clients" list, a client's row without ProjectId) and the hourly rates: the rate a user
// sets for himself, which the rate lookup and the invoices use.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Projects
{
    public static void Map(RouteGroupBuilder api, Store store)
    {
        api.MapPost("{firmId}/clients", async (HttpContext context) =>
        {
            var name = ((string?)ApiHost.Field(await context.Request.ReadFromJsonAsync<JsonObject>(), "ClientName"))?.Trim();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                if ((bool?)firm.Settings["IsCreateClient"] != true)
                    return ApiHost.Failure("You do not have permission to add clients.");
                if (string.IsNullOrEmpty(name))
                    return ApiHost.Failure("Client name cannot be empty.");
                if (Rows(firm).Any(c => c["ProjectId"] == null && string.Equals((string?)c["ClientName"], name, StringComparison.OrdinalIgnoreCase)))
                    return ApiHost.Failure("A client named " + name + " already exists.");
                var client = new JsonObject { ["ClientId"] = NextId(firm, "ClientId"), ["ClientName"] = name, ["IsActive"] = true };
                firm.Put("clients", client, "ClientId", "ProjectId");
                return ApiHost.Answer(new JsonObject { ["Client"] = client.DeepClone() });
            }
        });

        api.MapPost("{firmId}/projects", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            var name = ((string?)ApiHost.Field(body, "ProjectName"))?.Trim();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var client = Find(firm, (int?)ApiHost.Field(body, "ClientId") ?? 0, null);
                if ((bool?)firm.Settings["IsCreateProject"] != true)
                    return ApiHost.Failure("You do not have permission to add projects.");
                if (client == null)
                    return ApiHost.Failure("No such client.");
                if (string.IsNullOrEmpty(name))
                    return ApiHost.Failure("Project name cannot be empty.");
                if (Rows(firm).Any(c => JsonNode.DeepEquals(c["ClientId"], client["ClientId"]) && string.Equals((string?)c["ProjectName"], name, StringComparison.OrdinalIgnoreCase)))
                    return ApiHost.Failure("The client already has a project named " + name + ".");
                var projectId = NextId(firm, "ProjectId");
                var project = new JsonObject
                {
                    ["ClientId"] = client["ClientId"]!.DeepClone(), ["ProjectId"] = projectId, ["Number"] = projectId.ToString("D4"),
                    ["ClientName"] = client["ClientName"]!.DeepClone(), ["ProjectName"] = name, ["IsActive"] = true,
                };
                firm.Put("clients", project, "ClientId", "ProjectId");
                return ApiHost.Answer(new JsonObject { ["Client"] = project.DeepClone() });
            }
        });

        api.MapPost("{firmId}/userrate", async (HttpContext context) =>
        {
            var rate = Expenses.Number(await context.Request.ReadFromJsonAsync<JsonObject>(), "Rate", -1);
            lock (store)
            {
                if (rate < 0)
                    return ApiHost.Failure("The rate cannot be negative.");
                var firm = ApiHost.CurrentFirm(context);
                firm.Put("rates", new JsonObject { ["EmployeeId"] = ApiHost.CurrentUser(context).Firms[firm.FirmId].EmployeeId, ["Rate"] = rate }, "EmployeeId");
                return ApiHost.Answer(new JsonObject { ["Result"] = true });
            }
        });

        api.MapPost("{firmId}/rate", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var employeeId = (int?)ApiHost.Field(body, "EmployeeId") is > 0 and int id ? id : ApiHost.CurrentUser(context).Firms[firm.FirmId].EmployeeId;
                return ApiHost.Answer(new JsonObject { ["Rate"] = Rate(firm, employeeId), ["RateSource"] = "User", ["BillableType"] = 1 });
            }
        });
    }

    /// <summary>The hourly rate an employee set (userrate), 0 when none.</summary>
    public static decimal Rate(Firm firm, int employeeId) =>
        firm.List("rates").Select(r => r.Data).Where(r => (int?)r["EmployeeId"] == employeeId)
            .Select(r => Expenses.Number(r, "Rate")).FirstOrDefault();

    /// <summary>A client's row (projectId null or 0) or one of its projects.</summary>
    public static JsonObject? Find(Firm firm, int clientId, int? projectId) =>
        Rows(firm).FirstOrDefault(c => (int?)c["ClientId"] == clientId && ((int?)c["ProjectId"] ?? 0) == (projectId ?? 0));

    private static IEnumerable<JsonObject> Rows(Firm firm) => firm.List("clients").Select(r => r.Data);

    private static int NextId(Firm firm, string field) => Rows(firm).Select(c => (int?)c[field] ?? 0).DefaultIfEmpty(0).Max() + 1;
}
