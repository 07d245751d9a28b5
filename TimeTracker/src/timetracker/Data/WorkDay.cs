/*
 * Holds one user's start and end time for a date, plus its breaks; either time may be unset.
 */
namespace timetracker.Data;

public class WorkDay
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public DateOnly Date { get; set; }
    public TimeOnly? StartTime { get; set; }
    public TimeOnly? EndTime { get; set; }
    public List<BreakEntry> Breaks { get; set; } = [];
}
