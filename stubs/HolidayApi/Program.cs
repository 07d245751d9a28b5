// Stand-in for the public holiday API (GET api/v3/PublicHolidays/{year}/DE) that the web time
// tracker's HolidayService calls. It computes the German public holidays of the year asked for,
// Easter-based, and answers with the same JSON fields.
namespace HolidayApi;

public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var app = builder.Build();

        // Only Germany and the years 1900 to 2200 are answered and anything else gets 404, whereas
        // the public API serves many countries.
        app.MapGet("/api/v3/PublicHolidays/{year:int}/{countryCode}", (int year, string countryCode) =>
            countryCode.Equals("DE", StringComparison.OrdinalIgnoreCase) && year is >= 1900 and <= 2200
                ? Results.Json(GermanHolidays(year))
                : Results.NotFound());

        app.Run();
    }

    public sealed record Holiday(string date, string localName, string name, string countryCode,
        bool global, string[]? counties);

    public static List<Holiday> GermanHolidays(int year)
    {
        var easter = EasterSunday(year);
        var list = new List<Holiday>();
        void Add(DateOnly d, string localName, string name, params string[] states) =>
            list.Add(new Holiday(d.ToString("yyyy-MM-dd"), localName, name, "DE", states.Length == 0,
                states.Length == 0 ? null : states.Select(s => "DE-" + s).ToArray()));

        Add(new DateOnly(year, 1, 1), "Neujahr", "New Year's Day");
        Add(new DateOnly(year, 1, 6), "Heilige Drei Könige", "Epiphany", "BW", "BY", "ST");
        if (year >= 2019)
            Add(new DateOnly(year, 3, 8), "Internationaler Frauentag", "International Women's Day",
                year >= 2023 ? ["BE", "MV"] : ["BE"]);
        Add(easter.AddDays(-2), "Karfreitag", "Good Friday");
        Add(easter, "Ostersonntag", "Easter Sunday", "BB");
        Add(easter.AddDays(1), "Ostermontag", "Easter Monday");
        Add(new DateOnly(year, 5, 1), "Tag der Arbeit", "Labour Day");
        Add(easter.AddDays(39), "Christi Himmelfahrt", "Ascension Day");
        Add(easter.AddDays(49), "Pfingstsonntag", "Pentecost", "BB");
        Add(easter.AddDays(50), "Pfingstmontag", "Whit Monday");
        Add(easter.AddDays(60), "Fronleichnam", "Corpus Christi", "BW", "BY", "HE", "NW", "RP", "SL");
        Add(new DateOnly(year, 8, 15), "Mariä Himmelfahrt", "Assumption Day", "SL");
        if (year >= 2019)
            Add(new DateOnly(year, 9, 20), "Weltkindertag", "World Children's Day", "TH");
        Add(new DateOnly(year, 10, 3), "Tag der Deutschen Einheit", "German Unity Day");
        if (year == 2017)
            Add(new DateOnly(year, 10, 31), "Reformationstag", "Reformation Day");
        else
            Add(new DateOnly(year, 10, 31), "Reformationstag", "Reformation Day",
                year >= 2018 ? ["BB", "HB", "HH", "MV", "NI", "SN", "ST", "SH", "TH"] : ["BB", "MV", "SN", "ST", "TH"]);
        Add(new DateOnly(year, 11, 1), "Allerheiligen", "All Saints' Day", "BW", "BY", "NW", "RP", "SL");
        // Buß- und Bettag: the Wednesday before 23 November.
        var nov22 = new DateOnly(year, 11, 22);
        Add(nov22.AddDays(-(((int)nov22.DayOfWeek - (int)DayOfWeek.Wednesday + 7) % 7)),
            "Buß- und Bettag", "Repentance and Prayer Day", "SN");
        Add(new DateOnly(year, 12, 25), "Erster Weihnachtstag", "Christmas Day");
        Add(new DateOnly(year, 12, 26), "Zweiter Weihnachtstag", "St. Stephen's Day");

        return list.OrderBy(h => h.date, StringComparer.Ordinal).ToList();
    }

    // Gregorian Easter Sunday (anonymous Gregorian algorithm).
    public static DateOnly EasterSunday(int year)
    {
        int a = year % 19, b = year / 100, c = year % 100, d = b / 4, e = b % 4;
        int f = (b + 8) / 25, g = (b - f + 1) / 3, h = (19 * a + b - d - g + 15) % 30;
        int i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7, m = (a + 11 * h + 22 * l) / 451;
        int month = (h + l - 7 * m + 114) / 31, day = (h + l - 7 * m + 114) % 31 + 1;
        return new DateOnly(year, month, day);
    }
}
