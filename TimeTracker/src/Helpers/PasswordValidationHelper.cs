/*
 * Flags a string as invalid unless it is 5 to 15 characters long with at least one uppercase
 * letter.
 */
using System.Text.RegularExpressions;

namespace TimeTracker.Helpers
{
    public static class PasswordValidationHelper
    {
        const string passwordRegex = @"(^(?=.*[A-Z]).{5,15}$)";

        public static bool PasswordValidation(string email)
        {
            // Returns true when the input fails the rule and false when it matches.
            return !Regex.IsMatch(email, passwordRegex);
        }
    }
}
