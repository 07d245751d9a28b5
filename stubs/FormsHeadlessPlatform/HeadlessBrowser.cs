// Stand-in for the phone's web browser in the sign-in flow (what WebAuthenticator or Xamarin.Auth
// shows on a phone): opens the authorize page, types the user's name and password into its form as
// a user would (the host or test sets them), posts it and follows redirects until the app's callback
// address is reached. A page that comes back instead (a refused password) stays shown with its text,
// and the user closes the browser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace FormsHeadlessPlatform
{
    public class HeadlessBrowser
    {
        /// <summary>What the user types into the sign-in form.</summary>
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>The text of the page the browser shows last (tags left out).</summary>
        public string PageText { get; private set; }

        /// <summary>The sign-in: the callback address with its query, or null when the user closes the browser.</summary>
        public async Task<Uri> SignInAsync(Uri url, Uri callbackUrl)
        {
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }))
            {
                var (address, page) = await FollowAsync(client, url, await client.GetAsync(url), callbackUrl);
                if (page == null)
                    return address;

                var form = Regex.Match(page, @"<form\b([^>]*)>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (!form.Success)
                    return null;
                var values = new List<KeyValuePair<string, string>>();
                foreach (Match input in Regex.Matches(form.Groups[2].Value, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
                {
                    var name = Attribute(input.Value, "name");
                    if (name == null)
                        continue;
                    var type = (Attribute(input.Value, "type") ?? "text").ToLowerInvariant();
                    var value = type == "password" ? Password
                        : type == "text" || type == "email" ? UserName
                        : Attribute(input.Value, "value") ?? "";
                    values.Add(new KeyValuePair<string, string>(name, value));
                }
                var action = new Uri(address, Attribute(form.Groups[1].Value, "action") ?? address.AbsoluteUri);
                var response = await client.PostAsync(action, new FormUrlEncodedContent(values));
                var (callback, refused) = await FollowAsync(client, action, response, callbackUrl);
                return refused == null ? callback : null;
            }
        }

        /// <summary>The Xamarin.Auth way: the authenticator gets the pages the browser loads.</summary>
        public async Task ShowAsync(OAuth2Authenticator authenticator, Uri redirectUrl)
        {
            var callback = await SignInAsync(authenticator.GetInitialUrl(), redirectUrl);
            if (callback == null)
                authenticator.OnCancelled();
            else
                await authenticator.OnPageLoading(callback);
        }

        /// <summary>Follows redirects: the callback address (no page) or the page shown at the end.</summary>
        private async Task<(Uri, string)> FollowAsync(HttpClient client, Uri address, HttpResponseMessage response, Uri callbackUrl)
        {
            while ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
            {
                address = new Uri(address, response.Headers.Location);
                if (address.Scheme == callbackUrl.Scheme)
                    return (address, null);
                response = await client.GetAsync(address);
            }
            var page = await response.Content.ReadAsStringAsync();
            PageText = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(page, @"<(script|style)\b.*?</\1>", "", RegexOptions.Singleline), "<[^>]*>", " "));
            PageText = Regex.Replace(PageText, @"\s+", " ").Trim();
            return (address, page);
        }

        private static string Attribute(string tag, string name)
        {
            var match = Regex.Match(tag, @"\b" + name + @"\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            return match.Success ? WebUtility.HtmlDecode(new[] { 2, 3, 4 }.Select(g => match.Groups[g]).First(g => g.Success).Value) : null;
        }
    }
}
