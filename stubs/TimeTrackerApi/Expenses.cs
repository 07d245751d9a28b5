// Stand-in for the time tracker's mobile REST service: expense entries (add or update, the team's
// approve/reject/revert/delete batches) and the receipt files attached to them. The firm's expense
// types are seeded here; the lists themselves are read through Sync.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Expenses
{
    public const int Pending = 1, Rejected = 3, Approved = 4;

    public static void Map(RouteGroupBuilder api, Store store)
    {
        foreach (var firm in store.Firms.Values)
            foreach (var (id, name) in new[] { (1, "Travel"), (2, "Meals"), (3, "Material") })
                firm.Put("expensetypes", new JsonObject { ["ExpenseTypeId"] = id, ["ExpenseTypeName"] = name, ["IsActive"] = true }, "ExpenseTypeId");

        // Entries come as {"ExpenseEntries":[...]} or as a bare array; each answers with its
        // ErrorId (0 saved), ids and the stored entry.
        api.MapPost("{firmId}/expenses", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonNode>();
            var entries = (body as JsonArray ?? ApiHost.Field(body as JsonObject, "ExpenseEntries") as JsonArray ?? new JsonArray())
                .OfType<JsonObject>().ToList();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var user = ApiHost.CurrentUser(context);
                var answers = entries.Select(e => Save(firm, user, (JsonObject)e.DeepClone())).ToArray();
                return ApiHost.Answer(new JsonObject { ["ExpenseEntries"] = new JsonArray(answers) });
            }
        });

        api.MapPost("{firmId}/expenses/{status}", async (HttpContext context, string status) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var results = new JsonArray();
                foreach (var arg in (ApiHost.Field(body, "ExpenseEntries") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    var id = (int?)ApiHost.Field(arg, "ExpenseEntryId") ?? 0;
                    var error = ChangeStatus(firm, id, status, (string?)ApiHost.Field(arg, "RejectionNote"));
                    results.Add(new JsonObject { ["ExpenseEntryId"] = id, ["ErrorId"] = error == null ? 0 : 1, ["ErrorMessage"] = error });
                }
                return ApiHost.Answer(new JsonObject { ["ExpenseEntries"] = results });
            }
        });

        api.MapPost("{firmId}/expensefiles/{expenseId:int}", async (HttpContext context, int expenseId) =>
        {
            var form = await context.Request.ReadFormAsync();
            var file = form.Files.FirstOrDefault();
            if (file == null || file.Length == 0)
                return ApiHost.Failure("No file was sent.");
            using var bytes = new MemoryStream();
            await file.CopyToAsync(bytes);
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var expense = Find(firm, expenseId);
                if (expense == null)
                    return ApiHost.Failure("No such expense entry.");
                firm.Put("expensefiles", new JsonObject
                {
                    ["ExpenseId"] = expenseId, ["FileName"] = file.FileName, ["Content"] = Convert.ToBase64String(bytes.ToArray()),
                }, "ExpenseId");
                expense["AttachmentFileName"] = file.FileName;
                expense["HasAttachment"] = true;
                firm.Put("expenses", expense, "ExpenseId");
                return ApiHost.Answer(new JsonObject { ["ExpenseId"] = expenseId, ["FileName"] = file.FileName, ["Size"] = bytes.Length });
            }
        });

        api.MapDelete("{firmId}/expensefiles/{expenseId:int}", (HttpContext context, int expenseId) =>
        {
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var expense = Find(firm, expenseId);
                if (expense == null || firm.List("expensefiles").RemoveAll(r => (int?)r.Data["ExpenseId"] == expenseId) == 0)
                    return ApiHost.Failure("The entry has no attachment.");
                expense["AttachmentFileName"] = null;
                expense["HasAttachment"] = false;
                firm.Put("expenses", expense, "ExpenseId");
                return ApiHost.Answer(new JsonObject { ["Result"] = true });
            }
        });
    }

    public static JsonObject? Find(Firm firm, int expenseId) =>
        firm.List("expenses").Select(r => r.Data).FirstOrDefault(e => (int?)e["ExpenseId"] == expenseId);

    /// <summary>
    /// A new entry (ExpenseId 0) gets an id, the user's employee, pending and unbilled; an
    /// existing one is replaced unless it is billed. The names of client, project and type and
    /// the total (quantity x cost + tax when not sent) are filled in from the firm's lists.
    /// </summary>
    public static JsonObject Save(Firm firm, User user, JsonObject entry)
    {
        var id = (int?)ApiHost.Field(entry, "ExpenseId") ?? 0;
        var answer = new JsonObject { ["ExpenseId"] = id, ["ReferenceId"] = ApiHost.Field(entry, "ReferenceId")?.DeepClone() };
        var old = id > 0 ? Find(firm, id) : null;
        if (id > 0 && old == null)
            return Error(answer, "No such expense entry.");
        if (old != null && (int?)old["BillingStatusId"] == 2)
            return Error(answer, "You cannot perform this action as this entry has been finalized as an invoice.");
        if ((int?)ApiHost.Field(entry, "ExpenseTypeId") is not > 0)
            return Error(answer, "Please Select Expense Type.");
        if ((int?)ApiHost.Field(entry, "ClientId") is not > 0)
            return Error(answer, "Please select a client.");
        if (Number(entry, "TotalCost") == 0 && Number(entry, "Cost") == 0)
            return Error(answer, "Please Enter Cost.");

        if (old == null)
        {
            id = firm.NextId("expenses", "ExpenseId");
            entry["ExpenseId"] = id;
            entry["EmployeeId"] = user.Firms[firm.FirmId].EmployeeId;
            entry["EmployeeName"] = user.FullName;
            entry["ExpenseEntryStatusId"] = Pending;
            entry["BillingStatusId"] = 0;
        }
        else
            foreach (var key in new[] { "EmployeeId", "EmployeeName", "ExpenseEntryStatusId", "BillingStatusId", "InvoiceId", "AttachmentFileName", "HasAttachment" })
                entry[key] = old[key]?.DeepClone();
        entry["IsOffline"] = false;
        entry["IsActive"] ??= true;
        if (Number(entry, "TotalCost") == 0)
            entry["TotalCost"] = Number(entry, "Quantity", 1) * Number(entry, "Cost") + Number(entry, "Tax");
        var client = Projects.Find(firm, (int)entry["ClientId"]!, (int?)ApiHost.Field(entry, "ProjectId"));
        entry["ClientName"] = client?["ClientName"]?.DeepClone();
        entry["ProjectName"] = client?["ProjectName"]?.DeepClone();
        entry["ExpenseTypeName"] = firm.List("expensetypes").Select(r => r.Data)
            .FirstOrDefault(t => JsonNode.DeepEquals(t["ExpenseTypeId"], entry["ExpenseTypeId"]))?["ExpenseTypeName"]?.DeepClone();
        firm.Put("expenses", entry, "ExpenseId");

        var saved = (JsonObject)entry.DeepClone();
        saved["ErrorId"] = 0;
        saved["ReferenceId"] = answer["ReferenceId"]?.DeepClone();
        return saved;
    }

    /// <summary>Approve, Reject, Revert (to pending) or Delete one entry; null when done, else why not.</summary>
    private static string? ChangeStatus(Firm firm, int id, string status, string? note)
    {
        var expense = Find(firm, id);
        if (expense == null)
            return "No such expense entry.";
        if ((int?)expense["BillingStatusId"] > 0)
            return "You cannot perform this action as this entry has been finalized as an invoice.";
        var current = (int?)expense["ExpenseEntryStatusId"] ?? Pending;
        switch (status.ToLowerInvariant())
        {
            case "approve" or "approveall":
                expense["ExpenseEntryStatusId"] = Approved;
                break;
            case "reject" when current == Pending:
                expense["ExpenseEntryStatusId"] = Rejected;
                expense["RejectionNote"] = note;
                break;
            case "revert":
                expense["ExpenseEntryStatusId"] = Pending;
                expense["RejectionNote"] = null;
                break;
            case "delete" when current == Pending:
                expense["IsActive"] = false;
                break;
            case "reject" or "delete":
                return "You can not reject or delete entries that are edited, approved or past pending status.";
            default:
                return "Unknown status " + status + ".";
        }
        firm.Put("expenses", expense, "ExpenseId");
        return null;
    }

    private static JsonObject Error(JsonObject answer, string message)
    {
        answer["ErrorId"] = 1;
        answer["ErrorMessage"] = message;
        return answer;
    }

    /// <summary>The next free number of a list's id field.</summary>
    public static int NextId(this DataSet data, string list, string idField) =>
        data.List(list).Select(r => (int?)r.Data[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;

    public static decimal Number(JsonObject? data, string name, decimal otherwise = 0)
    {
        var node = ApiHost.Field(data, name);
        return node is JsonValue v && (v.TryGetValue<decimal>(out var d) || decimal.TryParse(v.ToString(), System.Globalization.CultureInfo.InvariantCulture, out d)) ? d : otherwise;
    }
}
