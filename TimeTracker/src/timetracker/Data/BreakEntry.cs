/*
 * A break within one work day, linked by WorkDayId; either time may be unset.
 */
namespace timetracker.Data;

public class BreakEntry
{
    public int Id { get; set; }
    public int WorkDayId { get; set; }
    public TimeOnly? StartTime { get; set; }
    public TimeOnly? EndTime { get; set; }
}
