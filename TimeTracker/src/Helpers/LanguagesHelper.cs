/*
 * Maps native language names to two-letter codes for English and German, built once on first use.
 * It lists the names other than the current culture's.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TimeTracker.Helpers
{
    public static class LanguagesHelper
    {
        static string _currentCultureNativeName;

        public static Dictionary<string, string> AllLanguages
        {
            get;
            private set;
        }

        static LanguagesHelper()
        {
            var en = new CultureInfo("en");
            var de = new CultureInfo("de");

            AllLanguages = new Dictionary<string, string>();
            AllLanguages.Add(en.NativeName, en.TwoLetterISOLanguageName);
            AllLanguages.Add(de.NativeName, de.TwoLetterISOLanguageName);

            // Read once at type initialization, so a later culture change is not seen.
            _currentCultureNativeName = CultureInfo.CurrentCulture.NativeName;
        }

        public static string[] GetAvailbleLanguages()
        {
            // The match is on the exact native name, so a regional culture whose native name adds
            // the region removes neither entry.
            return AllLanguages.Keys.Where(x => x != _currentCultureNativeName).ToArray();
        }
    }
}
