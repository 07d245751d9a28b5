/*
 * Builds a Xamarin.Essentials email message from subject, body and recipients and opens the
 * device's mail composer with it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TimeTracker.Helpers
{
    public static class EmailHelper
    {
        /// <summary>Opens the device's mail app with the message filled in.</summary>
        public static Task SendEmail(string subject, string body, bool html, List<string> to)
        {
            // The html flag only picks the body format; the body string is passed unchanged.
            return Email.ComposeAsync(new EmailMessage
            {
                Subject = subject,
                Body = body,
                BodyFormat = html ? EmailBodyFormat.Html : EmailBodyFormat.PlainText,
                To = to
            });
        }
    }
}
