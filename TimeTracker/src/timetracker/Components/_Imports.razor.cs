/*
 * Empty placeholder class, with warning 1591 about missing XML documentation suppressed.
 */
#pragma warning disable 1591

namespace timetracker.Components
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
#pragma warning restore 1591
