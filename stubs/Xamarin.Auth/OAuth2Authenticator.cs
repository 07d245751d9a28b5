// Stand-in for Xamarin.Auth's OAuth2Authenticator: the authorization-code flow. The platform's
// browser opens AuthorizeUrl (GetInitialUrl) and reports each page it loads to OnPageLoading; a
// redirect carrying a code is exchanged for tokens at the access-token URL, and Completed gets
// the token response as the Account's properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Auth
{
    /// <summary>
    /// Unlike the library's Account, which also carries a Username, this one only holds its own
    /// copy of the token response's properties.
    /// </summary>
    public class Account
    {
        public Account(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        public Dictionary<string, string> Properties { get; }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message, Exception exception = null)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }
        public Exception Exception { get; }
    }

    public class OAuth2Authenticator
    {
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly string scope;
        private readonly Uri authorizeUrl;
        private readonly Uri redirectUrl;
        private readonly Uri accessTokenUrl;
        private readonly string state = Guid.NewGuid().ToString("N");

        /// <summary>
        /// getUsernameAsync and isUsingNativeUI are accepted here and ignored. In Xamarin.Auth, the
        /// first is called after the token exchange to supply the Account's user name, and the
        /// second makes the flow use the system browser instead of an embedded web view.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl,
            Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.scope = scope;
            this.authorizeUrl = authorizeUrl;
            this.redirectUrl = redirectUrl;
            this.accessTokenUrl = accessTokenUrl;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>Sends the token request; replaceable for a platform's own HTTP stack.</summary>
        public HttpMessageHandler HttpHandler { get; set; }

        public Uri GetInitialUrl()
        {
            var query = "client_id=" + Uri.EscapeDataString(clientId ?? "")
                + "&redirect_uri=" + Uri.EscapeDataString(redirectUrl.AbsoluteUri)
                + "&response_type=code"
                + "&scope=" + Uri.EscapeDataString(scope ?? "")
                + "&state=" + state;
            return new Uri(authorizeUrl.AbsoluteUri + (authorizeUrl.Query.Length > 0 ? "&" : "?") + query);
        }

        /// <summary>
        /// Returns false for pages that are not the redirect. For the redirect: an "error" ends in
        /// Error, a "code" is exchanged for tokens and ends in Completed (Error if that fails).
        /// </summary>
        public async Task<bool> OnPageLoading(Uri url)
        {
            if (!url.AbsoluteUri.StartsWith(redirectUrl.AbsoluteUri, StringComparison.OrdinalIgnoreCase))
                return false;

            var values = ParseQuery(url.Query);
            foreach (var pair in ParseQuery(url.Fragment))
                values[pair.Key] = pair.Value;

            if (values.TryGetValue("error", out var error))
            {
                Error?.Invoke(this, new AuthenticatorErrorEventArgs(error));
                return true;
            }
            if (values.TryGetValue("state", out var returnedState) && returnedState != state)
            {
                Error?.Invoke(this, new AuthenticatorErrorEventArgs("Invalid state from server."));
                return true;
            }
            if (!values.TryGetValue("code", out var code))
            {
                Error?.Invoke(this, new AuthenticatorErrorEventArgs("The redirect carries no code."));
                return true;
            }

            try
            {
                var tokens = await RequestAccessTokenAsync(code);
                Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(new Account(tokens)));
            }
            catch (Exception ex)
            {
                Error?.Invoke(this, new AuthenticatorErrorEventArgs(ex.Message, ex));
            }
            return true;
        }

        /// <summary>The user closed the browser: Completed without an account.</summary>
        public void OnCancelled()
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }

        private async Task<Dictionary<string, string>> RequestAccessTokenAsync(string code)
        {
            var form = new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = code,
                ["redirect_uri"] = redirectUrl.AbsoluteUri,
                ["client_id"] = clientId,
            };
            if (!string.IsNullOrEmpty(clientSecret))
                form["client_secret"] = clientSecret;

            using (var client = HttpHandler == null ? new HttpClient() : new HttpClient(HttpHandler, false))
            using (var response = await client.PostAsync(accessTokenUrl, new FormUrlEncodedContent(form)))
            {
                var text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException("Token request failed: " + (int)response.StatusCode + " " + text);
                var json = JsonConvert.DeserializeObject<Dictionary<string, object>>(text);
                if (json.ContainsKey("error"))
                    throw new HttpRequestException("Token request failed: " + json["error"]);
                if (!json.ContainsKey("access_token"))
                    throw new HttpRequestException("Expected access_token in access token response, but did not receive one.");
                return json.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var part in query.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                var key = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                result[key] = eq < 0 ? "" : WebUtility.UrlDecode(part.Substring(eq + 1));
            }
            return result;
        }
    }
}
