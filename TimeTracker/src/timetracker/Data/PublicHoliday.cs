/*
 * Counties null means nationwide; otherwise it holds comma-separated region codes.
 */
namespace timetracker.Data;

public class PublicHoliday
{
    public int Id { get; set; }
    public DateOnly Date { get; set; }
    public string Name { get; set; } = "";
    public string? Counties { get; set; }
}
