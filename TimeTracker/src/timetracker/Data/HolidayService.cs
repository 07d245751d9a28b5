/*
 * Keeps public holidays for country DE in the database, one year at a time. GetHolidaysAsync reads
 * a year and filters it by region. If no row for that year exists yet, it first calls
 * FetchAndStoreAsync, which replaces the year's rows with the API's list. Each method opens its
 * own short-lived context from the factory.
 */
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using Microsoft.EntityFrameworkCore;

namespace timetracker.Data;

public class HolidayService(IDbContextFactory<TimetrackerDbContext> factory, HttpClient http)
{
    // Relative to the HttpClient's BaseAddress, which the setting HolidayApi:BaseUrl gives.
    private const string ApiUrl = "api/v3/PublicHolidays/{0}/DE";

    public async Task<List<PublicHoliday>> GetHolidaysAsync(int year, string? stateCode = null)
    {
        await using var db = await factory.CreateDbContextAsync();
        // A year with nothing stored yet is fetched from the holiday API first.
        if (!await db.PublicHolidays.AnyAsync(h => h.Date.Year == year))
            await FetchAndStoreAsync(year);
        // If the fetch failed, this finds nothing and an empty list is returned, and the next call
        // tries the API again.
        var holidays = await db.PublicHolidays
            .Where(h => h.Date.Year == year)
            .OrderBy(h => h.Date)
            .ToListAsync();

        // Without a state code, only holidays with no Counties, meaning nationwide ones, are
        // returned.
        if (string.IsNullOrEmpty(stateCode))
            return holidays.Where(h => string.IsNullOrEmpty(h.Counties)).ToList();

        // The state code must equal one comma-separated entry exactly. For example, "DE-BY"
        // matches Counties "DE-BY,DE-BW" but not "de-by".
        return holidays.Where(h =>
            string.IsNullOrEmpty(h.Counties) ||
            h.Counties.Split(',').Contains(stateCode)).ToList();
    }

    /// <summary>
    /// Network, JSON and database errors are caught and returned as (false, message) instead of
    /// being thrown.
    /// </summary>
    public async Task<(bool Success, string Message)> FetchAndStoreAsync(int year)
    {
        try
        {
            var url   = string.Format(ApiUrl, year);
            var items = await http.GetFromJsonAsync<List<NagerHoliday>>(url);

            if (items is null) return (false, "Keine Daten erhalten.");

            await using var db = await factory.CreateDbContextAsync();

            // Deleting comes after a successful download, so a failed request leaves the stored
            // year untouched. Removal and insert are saved together, so a refetch never duplicates
            // rows.
            var existing = await db.PublicHolidays.Where(h => h.Date.Year == year).ToListAsync();
            db.PublicHolidays.RemoveRange(existing);

            // Items with an unparseable date are skipped. An empty or missing counties list is
            // stored as null, which makes the holiday nationwide.
            db.PublicHolidays.AddRange(items
                .Where(h => DateOnly.TryParse(h.Date, out _))
                .Select(h => new PublicHoliday
                {
                    Date     = DateOnly.Parse(h.Date),
                    Name     = h.LocalName,
                    Counties = h.Counties is { Count: > 0 } ? string.Join(",", h.Counties) : null
                }));

            await db.SaveChangesAsync();
            // The count is every received item, including any skipped for a bad date.
            return (true, $"{items.Count} Feiertage für {year} erfolgreich gespeichert.");
        }
        catch (Exception ex)
        {
            return (false, "Fehler beim Abrufen: " + ex.Message);
        }
    }

    public async Task DeleteAsync(int id)
    {
        await using var db = await factory.CreateDbContextAsync();
        var h = await db.PublicHolidays.FindAsync(id);
        // An unknown id is ignored.
        if (h is not null) { db.PublicHolidays.Remove(h); await db.SaveChangesAsync(); }
    }

    /// <summary>
    /// Mirrors the API's JSON. Date stays a string until it is parsed during storage.
    /// </summary>
    private sealed class NagerHoliday
    {
        [JsonPropertyName("date")]      public string Date      { get; set; } = "";
        [JsonPropertyName("localName")] public string LocalName { get; set; } = "";
        [JsonPropertyName("counties")]  public List<string>? Counties { get; set; }
    }
}
