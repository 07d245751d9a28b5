namespace TimeTracker.Helpers
{
    public static class StringExtensions
    {
        /// <summary>A client or project name may not hold ':', which joins client and project in the names shown.</summary>
        public static bool IsClientNameValid(this string name)
        {
            return name != null && !name.Contains(":");
        }
    }
}
