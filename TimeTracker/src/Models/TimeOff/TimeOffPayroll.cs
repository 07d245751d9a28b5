/*
 * A time-off-specific name for Payroll; it adds no members of its own.
 */
using TimeTracker.API;

namespace TimeTracker.Models.TimeOff
{
    public class TimeOffPayroll : Payroll
    { }
}
