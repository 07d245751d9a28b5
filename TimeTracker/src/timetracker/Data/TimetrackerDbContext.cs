/*
 * Entity Framework Core context with one set per entity type. Each property calls Set<T>() on
 * access. HolidayService creates a short-lived instance through a factory for every operation
 * instead of holding one.
 */
using Microsoft.EntityFrameworkCore;

namespace timetracker.Data;

public class TimetrackerDbContext(DbContextOptions<TimetrackerDbContext> options)
    : DbContext(options)
{
    public DbSet<User>          Users          => Set<User>();
    public DbSet<WorkDay>       WorkDays       => Set<WorkDay>();
    public DbSet<BreakEntry>    BreakEntries   => Set<BreakEntry>();
    public DbSet<AppSettings>   AppSettings    => Set<AppSettings>();
    public DbSet<VacationDay>   VacationDays   => Set<VacationDay>();
    public DbSet<PublicHoliday> PublicHolidays => Set<PublicHoliday>();
}
