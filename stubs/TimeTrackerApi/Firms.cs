// Stand-in for the time tracker's mobile REST service: the signed-in user, the firms the user
// belongs to with their status, and one firm's settings.
using System.Text.Json.Nodes;

namespace TimeTrackerApi;

public static class Firms
{
    public static void Map(RouteGroupBuilder api, Store store)
    {
        api.MapGet("user", (HttpContext context) =>
        {
            lock (store)
            {
                var user = ApiHost.CurrentUser(context);
                return ApiHost.Answer(new JsonObject
                {
                    ["UserId"] = user.UserId,
                    ["Email"] = user.Email,
                    ["FullName"] = user.FullName,
                    ["Firms"] = new JsonArray(user.Firms.Select(m => (JsonNode)Entry(store.Firms[m.Key], m.Value)).ToArray()),
                });
            }
        });

        api.MapGet("firmstatuses", (HttpContext context) =>
        {
            lock (store)
                return ApiHost.Answer(new JsonObject
                {
                    ["FirmStatuses"] = new JsonArray(ApiHost.CurrentUser(context).Firms.Keys.Select(id => (JsonNode)new JsonObject
                    {
                        ["FirmId"] = id,
                        ["FirmStatusId"] = store.Firms[id].ReportedStatus,
                        ["TrialEndDate"] = store.Firms[id].TrialEnd.ToString("yyyy-MM-dd"),
                    }).ToArray()),
                });
        });

        api.MapGet("firm/{firmId}", (HttpContext context) =>
        {
            lock (store)
            {
                var firm = ApiHost.CurrentFirm(context);
                var settings = (JsonObject)firm.Settings.DeepClone();
                settings["FirmId"] = firm.FirmId;
                settings["FirmName"] = firm.FirmName;
                var isAdmin = ApiHost.CurrentUser(context).Firms[firm.FirmId].IsAdmin;
                settings["IsAdmin"] = isAdmin;
                settings["IsManager"] = isAdmin;
                return ApiHost.Answer(settings);
            }
        });
    }

    /// <summary>The user's entry in a firm, as the app's Firm reads it.</summary>
    private static JsonObject Entry(Firm firm, Membership membership) => new()
    {
        ["FirmId"] = firm.FirmId,
        ["FirmName"] = firm.FirmName,
        ["EmployeeId"] = membership.EmployeeId,
        ["ProductId"] = firm.ProductId,
        ["FirmStatusId"] = firm.ReportedStatus,
        ["IsAdmin"] = membership.IsAdmin,
    };
}
