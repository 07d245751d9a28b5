/*
 * Build variants numbered from 0, so TT is the default.
 */
namespace TimeTracker.Models
{
    public enum BuildModel
    {
        TT,
        TB,
        Lawbillity,
        Synerel
    }
}
