// Stand-in for the time tracker's mobile REST service: invoices made from a client's unbilled time
// and expense entries (add, finalize, unfinalize, delete), the invoice as a PDF made from its lines,
// and the card payments through Stripe. Stripe is a billing service: the stand-in declines every
// card (keeping the attempt), so nothing is ever paid through the app. Only the
// control call POST /stub/firms/{firmId}/invoices/{invoiceId}/payments {"amount":..}, which tests
// make, books a payment.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Invoices
{
    public const int PreBill = 1, Finalized = 2;
    public const string Declined = "Your card was declined.";

    public static void Map(WebApplication app, RouteGroupBuilder api, Store store)
    {
        api.MapPost("{firmId}/invoices", async (HttpContext context) =>
        {
            var args = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
                return Add(ApiHost.CurrentFirm(context), ApiHost.CurrentUser(context), args);
        });

        api.MapGet("{firmId}/finalizeInvoice/{invoiceId:int}", (HttpContext context, int invoiceId) =>
            Change(store, context, invoiceId, PreBill, Finalized, 2));
        api.MapGet("{firmId}/unFinalizeInvoice/{invoiceId:int}", (HttpContext context, int invoiceId) =>
            Change(store, context, invoiceId, Finalized, PreBill, 1));
        api.MapDelete("{firmId}/invoices/{invoiceId:int}", (HttpContext context, int invoiceId) =>
            Change(store, context, invoiceId, null, null, 0));

        api.MapGet("{firmId}/downloadInvoicePdf/{invoiceId:int}", (HttpContext context, int invoiceId) =>
        {
            lock (store)
            {
                var invoice = Find(ApiHost.CurrentFirm(context), invoiceId);
                return invoice == null
                    ? Results.Json(new JsonObject { ["Error"] = "No such invoice." }, statusCode: 404)
                    : Results.File(Pdf(Text(ApiHost.CurrentFirm(context), invoice)), "application/pdf", "Invoice" + invoice["InvoiceNo"] + ".pdf");
            }
        });

        // Every card is declined; the attempt is kept.
        api.MapPost("{firmId}/payments", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var invoice = Find(firm, (int?)ApiHost.Field(body, "InvoiceId") ?? 0);
                if (invoice == null)
                    return ApiHost.Failure("No such invoice.");
                if ((int?)invoice["InvoiceStatus"] != Finalized)
                    return ApiHost.Failure("Only a finalized invoice can be paid.");
                body["AttemptId"] = firm.NextId("paymentattempts", "AttemptId");
                body["Result"] = Declined;
                firm.Put("paymentattempts", body, "AttemptId");
                return ApiHost.Failure(Declined);
            }
        });

        app.MapPost("/stub/firms/{firmId:int}/invoices/{invoiceId:int}/payments", async (int firmId, int invoiceId, HttpRequest request) =>
        {
            var amount = Expenses.Number(await request.ReadFromJsonAsync<JsonObject>(), "amount");
            lock (store)
            {
                var invoice = store.Firms.TryGetValue(firmId, out var firm) ? Find(firm, invoiceId) : null;
                if (invoice == null || amount <= 0)
                    return Results.BadRequest(new JsonObject { ["Error"] = "No such invoice, or no amount." });
                Book(invoice, Expenses.Number(invoice, "PaidAmount") + amount);
                firm!.Put("invoices", invoice, "InvoiceId");
                return Results.Json(invoice.DeepClone());
            }
        });
    }

    public static JsonObject? Find(Firm firm, int invoiceId) =>
        firm.List("invoices").Select(r => r.Data).FirstOrDefault(i => (int?)i["InvoiceId"] == invoiceId && (bool?)i["IsActive"] != false);

    /// <summary>
    /// The client's (with IsMLA: the project's) unbilled entries of the period, where the options
    /// ask for them, plus the new entries sent along; a finalized invoice of a firm with approval
    /// takes only approved ones. The entries are marked billed (pre-bill) with the invoice.
    /// </summary>
    private static IResult Add(Firm firm, User user, JsonObject args)
    {
        var clientId = (int?)ApiHost.Field(args, "ClientId") ?? 0;
        var projectId = (int?)ApiHost.Field(args, "ProjectId") ?? 0;
        var isMla = (bool?)ApiHost.Field(args, "IsMLA") == true;
        var status = (int?)ApiHost.Field(args, "InvoiceStatus") == PreBill ? PreBill : Finalized;
        long from = (long?)ApiHost.Field(args, "FromDate") ?? 0, to = (long?)ApiHost.Field(args, "ToDate") ?? long.MaxValue;
        var client = Projects.Find(firm, clientId, isMla ? projectId : null);
        if (client == null)
            return ApiHost.Failure("No such client.");
        var number = ((string?)ApiHost.Field(args, "InvoiceNo"))?.Trim();
        if (string.IsNullOrEmpty(number))
            number = (firm.List("invoices").Select(r => int.TryParse((string?)r.Data["InvoiceNo"], out var n) ? n : 0).DefaultIfEmpty(1000).Max() + 1).ToString();
        else if (firm.List("invoices").Any(r => (string?)r.Data["InvoiceNo"] == number && (bool?)r.Data["IsActive"] != false))
            return ApiHost.Failure("Invoice number " + number + " is already used.");
        var approvedOnly = status == Finalized && (bool?)firm.Settings["IsTimeEntryApprovalProcess"] == true;

        bool Takes(JsonObject e, string date, string statusField) =>
            (int?)e["ClientId"] == clientId && (!isMla || ((int?)e["ProjectId"] ?? 0) == projectId)
            && ((int?)e["BillingStatusId"] ?? 0) == 0 && (bool?)e["IsActive"] != false && (bool?)e["IsBreakEntry"] != true
            && (long?)e[date] >= from && (long?)e[date] <= to && (!approvedOnly || (int?)e[statusField] == 4);

        var times = (bool?)ApiHost.Field(args, "AddUnbilledTime") == true
            ? firm.List("timeentries").Select(r => r.Data).Where(e => Takes(e, "TimeEntryDate", "TimeEntryStatusId")).ToList() : new List<JsonObject>();
        var expenses = (bool?)ApiHost.Field(args, "AddUnbilledExpense") == true
            ? firm.List("expenses").Select(r => r.Data).Where(e => Takes(e, "ExpenseDate", "ExpenseEntryStatusId")).ToList() : new List<JsonObject>();
        foreach (var sent in (ApiHost.Field(args, "ExpenseEntries") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
        {
            var saved = Expenses.Save(firm, user, (JsonObject)sent.DeepClone());
            if ((int?)saved["ErrorId"] != 0)
                return ApiHost.Failure((string?)saved["ErrorMessage"] ?? "The expense entry was refused.");
            expenses.Add(Expenses.Find(firm, (int)saved["ExpenseId"]!)!);
        }
        foreach (var sent in (ApiHost.Field(args, "TimeEntries") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
        {
            var entry = (JsonObject)sent.DeepClone();
            entry["TimeEntryId"] = firm.NextId("timeentries", "TimeEntryId");
            entry["EmployeeId"] ??= user.Firms[firm.FirmId].EmployeeId;
            entry["BillingStatusId"] = 0;
            entry["IsOffline"] = false;
            times.Add(firm.Put("timeentries", entry, "TimeEntryId"));
        }
        if (times.Count + expenses.Count == 0)
            return ApiHost.Failure("There are no unbilled entries of this client in the period to put on an invoice.");

        var invoiceId = firm.NextId("invoices", "InvoiceId");
        var lines = new JsonArray();
        foreach (var t in times)
        {
            var hours = Expenses.Number(t, "TotalHour") + Expenses.Number(t, "TotalMinute") / 60m;
            var rate = Expenses.Number(t, "Rate", -1) is >= 0 and var r ? r : Projects.Rate(firm, (int?)t["EmployeeId"] ?? 0);
            lines.Add(Line("Time", (long?)t["TimeEntryDate"] ?? 0, (string?)t["ActivityName"] ?? (string?)t["Description"], hours, rate));
        }
        foreach (var e in expenses)
            lines.Add(Line("Expense", (long?)e["ExpenseDate"] ?? 0, (string?)e["ExpenseTypeName"] ?? (string?)e["Description"], 1, Expenses.Number(e, "TotalCost")));
        var amount = lines.Sum(l => Expenses.Number(l as JsonObject, "Amount"));
        var invoice = new JsonObject
        {
            ["InvoiceId"] = invoiceId, ["InvoiceNo"] = number, ["InvoiceStatus"] = status,
            ["ClientId"] = clientId, ["ProjectId"] = isMla ? projectId : null, ["ClientName"] = client["ClientName"]?.DeepClone(),
            ["Date"] = DateTime.Now.ToString("s"), ["FromDate"] = from, ["ToDate"] = to,
            ["InvoiceAmount"] = amount, ["IsActive"] = true, ["Lines"] = lines,
            ["InvoiceDescription"] = times.Count + " time and " + expenses.Count + " expense entries",
        };
        Book(invoice, 0);
        firm.Put("invoices", invoice, "InvoiceId");
        foreach (var (list, key, entries) in new[] { ("timeentries", "TimeEntryId", times), ("expenses", "ExpenseId", expenses) })
            foreach (var e in entries)
            {
                e["BillingStatusId"] = status == PreBill ? 1 : 2;
                e["InvoiceId"] = invoiceId;
                firm.Put(list, e, key);
            }
        return ApiHost.Answer(new JsonObject
        {
            ["InvoiceId"] = invoiceId, ["ErrorId"] = 0,
            ["TimeEntries"] = new JsonArray(times.Select(t => (JsonNode)new JsonObject { ["ErrorId"] = 0, ["TimeEntryId"] = t["TimeEntryId"]!.DeepClone() }).ToArray()),
            ["ExpenseEntries"] = new JsonArray(expenses.Select(e => (JsonNode)new JsonObject { ["ExpenseId"] = e["ExpenseId"]!.DeepClone() }).ToArray()),
        });
    }

    /// <summary>
    /// Finalize (pre-bill to finalized), unfinalize (back) or delete (toStatus null) an invoice;
    /// its entries become billed, pre-billed or unbilled again. An invoice with a payment stays.
    /// </summary>
    private static IResult Change(Store store, HttpContext context, int invoiceId, int? fromStatus, int? toStatus, int billing)
    {
        lock (store)
        {
            var firm = ApiHost.CurrentFirm(context);
            var invoice = Find(firm, invoiceId);
            if (invoice == null)
                return ApiHost.Failure("No such invoice.");
            if (fromStatus != null && (int?)invoice["InvoiceStatus"] != fromStatus)
                return ApiHost.Failure(toStatus == Finalized ? "The invoice is already finalized." : "The invoice is not finalized.");
            if (Expenses.Number(invoice, "PaidAmount") > 0)
                return ApiHost.Failure("The invoice has payments and cannot be changed.");
            if (toStatus == null)
                invoice["IsActive"] = false;
            else
                invoice["InvoiceStatus"] = toStatus;
            firm.Put("invoices", invoice, "InvoiceId");
            foreach (var (list, key) in new[] { ("timeentries", "TimeEntryId"), ("expenses", "ExpenseId") })
                foreach (var e in firm.List(list).Select(r => r.Data).Where(e => (int?)e["InvoiceId"] == invoiceId).ToList())
                {
                    e["BillingStatusId"] = billing;
                    if (billing == 0)
                        e.Remove("InvoiceId");
                    firm.Put(list, e, key);
                }
            return ApiHost.Answer(new JsonObject { ["Result"] = true });
        }
    }

    private static JsonObject Line(string kind, long date, string? text, decimal quantity, decimal rate) => new()
    {
        ["Kind"] = kind, ["Date"] = date, ["Text"] = text ?? "", ["Quantity"] = Math.Round(quantity, 2),
        ["Rate"] = rate, ["Amount"] = Math.Round(quantity * rate, 2),
    };

    private static void Book(JsonObject invoice, decimal paid)
    {
        var amount = Expenses.Number(invoice, "InvoiceAmount");
        invoice["PaidAmount"] = paid;
        invoice["OwingAmount"] = Math.Max(0, amount - paid);
        invoice["IsFullyPaid"] = paid > 0 && paid >= amount;
    }

    /// <summary>The invoice's page as text lines: head, one line per entry, total, paid, owing.</summary>
    public static List<string> Text(Firm firm, JsonObject invoice)
    {
        var c = CultureInfo.InvariantCulture;
        var text = new List<string>
        {
            firm.FirmName, "",
            ((int?)invoice["InvoiceStatus"] == PreBill ? "Pre-Bill Invoice " : "Invoice ") + invoice["InvoiceNo"],
            "Date: " + invoice["Date"], "Client: " + invoice["ClientName"], "",
        };
        foreach (var l in (invoice["Lines"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            text.Add(string.Format(c, "{0:yyyy-MM-dd}  {1,-8} {2,-30} {3,8:0.00} x {4,10:0.00} = {5,10:0.00}",
                DateTimeOffset.FromUnixTimeSeconds((long?)l["Date"] ?? 0).UtcDateTime, l["Kind"], l["Text"],
                Expenses.Number(l, "Quantity"), Expenses.Number(l, "Rate"), Expenses.Number(l, "Amount")));
        text.Add("");
        foreach (var (label, field) in new[] { ("Total", "InvoiceAmount"), ("Paid", "PaidAmount"), ("Owing", "OwingAmount") })
            text.Add(string.Format(c, "{0,-10} {1,10:0.00} {2}", label, Expenses.Number(invoice, field), firm.Settings["CurrencyName"]));
        return text;
    }

    /// <summary>A PDF 1.4 file showing the lines in Courier, 60 lines a page.</summary>
    public static byte[] Pdf(IReadOnlyList<string> lines)
    {
        var pages = Enumerable.Range(0, Math.Max(1, (lines.Count + 59) / 60)).Select(p => lines.Skip(p * 60).Take(60).ToList()).ToList();
        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>",
        };
        foreach (var page in pages)
        {
            var content = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
            foreach (var line in page)
                content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            content.Append("ET");
            objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
            objects.Add("<< /Length " + Latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
        }
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Count; i++)
        {
            offsets.Add(Latin1.GetByteCount(pdf.ToString()));
            pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
        }
        var xref = Latin1.GetByteCount(pdf.ToString());
        pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
        pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        return Latin1.GetBytes(pdf.ToString());
    }

    private static readonly Encoding Latin1 = Encoding.Latin1;
}
