/*
 * Records one vacation date for a user, with an optional free-text note.
 */
using System.ComponentModel.DataAnnotations;

namespace timetracker.Data;

public class VacationDay
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public DateOnly Date { get; set; }
    public string? Note { get; set; }
}
