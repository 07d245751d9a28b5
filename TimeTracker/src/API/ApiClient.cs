/*
 * Wraps a time-tracking REST service in one async method per endpoint, and each method returns a
 * typed ApiResponse subclass. A static constructor picks the service URLs and OAuth client
 * credentials once, from the build and the runtime platform. Every instance shares one static
 * HttpClient, whose Authorization header GetHttpClientWithAuthKey fills from Settings when it is
 * missing and ClearHttpClientHeaders removes. Nearly every endpoint method passes a
 * request-building lambda to TryInvoceAsync. That method sends the request, stores the server
 * date, turns failed statuses and exceptions into error responses, reports failures through
 * SendErrorLogAsync, and opens the trial-expired screen when the server's message asks for it.
 * Many routes are prefixed with Settings.FirmId and carry Settings.LastSyncDate for incremental
 * sync, while login and the timers group call use separate clients built lazily.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using Newtonsoft.Json;
using TimeTracker.API.Intacct;
using TimeTracker.API.Requests;
using TimeTracker.API.Responses;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Models.TimeOff;
using TimeTracker.Services;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using System.Linq;
using Microsoft.AppCenter.Crashes;

namespace TimeTracker.API
{
    public class ApiClient
    {
        /// <summary>
        /// Built once in the static constructor and shared by every ApiClient instance. Its default
        /// headers, including the Authorization header that GetHttpClientWithAuthKey sets, apply to
        /// requests from all instances until ClearHttpClientHeaders empties them.
        /// </summary>
        private static readonly HttpClient _httpClientWithToken;

        /// <summary>
        /// Created on the first GetOAuthTokenAsync call against LOGIN_API_BASE_URL and reused for
        /// later logins. Nothing in this class adds an Authorization header to it.
        /// </summary>
        private static HttpClient _loginHttpClient;
        /// <summary>
        /// Created on the first AddMultipleTimersGroup call against API_BASE_URL_SIGNALR. It
        /// carries only an Accept header, so that call identifies itself through the key in its
        /// query string.
        /// </summary>
        private static HttpClient _signalRHttpClient;

        /// <summary>
        /// Base address of _httpClientWithToken. Endpoint methods pass routes relative to it, so
        /// changing its path changes every route at once.
        /// </summary>
        private static readonly string API_BASE_URL;
        private static readonly string API_BASE_URL_SIGNALR;
        public static readonly string API_SIGNALR;
        /// <summary>
        /// Only the TT build case and Settings.LoginApiBaseUrl assign this. Otherwise it stays
        /// null, LOGIN_URL then starts directly with "authorize", and the new Uri call in
        /// GetOAuthTokenAsync throws, which TryInvoceAsync returns as an error response.
        /// </summary>
        public static readonly string LOGIN_API_BASE_URL;

        /// <summary>
        /// Stays null for UWP in the TB and Synerel builds and for any platform the switches don't
        /// list. A null value interpolates as empty text in LOGIN_URL.
        /// </summary>
        public static readonly string CLIENT_ID;
        public static readonly string CLIENT_SECRET;

        /// <summary>
        /// Sent in the query string of AddMultipleTimersGroup, the one request made on
        /// _signalRHttpClient.
        /// </summary>
        private static readonly string TIMERS_SIGNALR_AUTHENTICATION_KEY = "YOUR_TIMERS_SIGNALR_AUTHENTICATION_KEY";
        /// <summary>
        /// Sent in the query string of AddTimeCardNotifyAsync and RemoveTimeCardNotifyAsync, which
        /// travel on the token client.
        /// </summary>
        private static readonly string TIMECARD_SIGNALR_AUTHENTICATION_KEY = "YOUR_TIMECARD_SIGNALR_AUTHENTICATION_KEY";

        /// <summary>
        /// Picks service URLs and OAuth client credentials once per process from App.Build and the
        /// runtime platform. Only the TT build sets LOGIN_API_BASE_URL, and in the TB and Synerel
        /// builds UWP gets no client ID or secret.
        /// </summary>
        static ApiClient()
        {
            // A build value outside the three cases leaves every URL and credential null.
            // API_BASE_URL must then come from Settings, or new Uri below throws and the type
            // fails to initialize, so every later use of ApiClient fails as well.
            switch (App.Build)
            {
                case BuildModel.TB:

                    API_BASE_URL = "https://fcmobile.tracker-service.example/restservice/v1/api/mobile/";
                    API_BASE_URL_SIGNALR = "https://fcsecure.tracker-service.example/restservice/api/";
                    API_SIGNALR = "https://fcsecure.tracker-service.example/RestService/signalr";

                    switch (Device.RuntimePlatform)
                    {
                        case Device.UWP:
                            break;
                        case Device.iOS:
                            CLIENT_ID = "YOUR_TB_IOS_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_TB_IOS_CLIENT_SECRET";
                            break;
                        case Device.Android:
                            CLIENT_ID = "YOUR_TB_ANDROID_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_TB_ANDROID_CLIENT_SECRET";
                            break;
                        default:
                            break;
                    }

                    break;

                case BuildModel.TT:

                    API_BASE_URL = "https://mobile.tracker-service.example/restservice/v1/api/mobile/";
                    API_BASE_URL_SIGNALR = "https://secure.tracker-service.example/restservice/api/";
                    API_SIGNALR = "https://secure.tracker-service.example/RestService/signalr";
                    LOGIN_API_BASE_URL = "https://api.tracker-service.example/restservice/oauth2/";

                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            CLIENT_ID = "YOUR_TT_IOS_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_TT_IOS_CLIENT_SECRET";
                            break;
                        case Device.Android:
                            CLIENT_ID = "YOUR_TT_ANDROID_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_TT_ANDROID_CLIENT_SECRET";
                            break;
                        case Device.UWP:
                            CLIENT_ID = "YOUR_TT_UWP_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_TT_UWP_CLIENT_SECRET";
                            break;
                        default:
                            break;
                    }

                    break;

                case BuildModel.Synerel:

                    API_BASE_URL = "https://mobile.legal-tracker.example/restservice/v1/api/mobile/";
                    API_BASE_URL_SIGNALR = "https://secure.tracker-service.example/restservice/api/";
                    API_SIGNALR = "https://secure.tracker-service.example/RestService/signalr";

                    switch (Device.RuntimePlatform)
                    {
                        case Device.UWP:
                            break;
                        case Device.iOS:
                            CLIENT_ID = "YOUR_LEGAL_IOS_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_LEGAL_IOS_CLIENT_SECRET";
                            break;
                        case Device.Android:
                            CLIENT_ID = "YOUR_LEGAL_ANDROID_CLIENT_ID";
                            CLIENT_SECRET = "YOUR_LEGAL_ANDROID_CLIENT_SECRET";
                            break;
                        default:
                            break;
                    }

                    break;

                default:
                    break;
            }

            // A service address set in Settings.ApiBaseUrl takes the place of the build's.
            if (!string.IsNullOrEmpty(Settings.ApiBaseUrl))
                API_BASE_URL = Settings.ApiBaseUrl;
            // Like the ApiBaseUrl override above, this runs once, when the type first initializes.
            // Changing either setting later has no effect on these readonly fields for the rest of
            // the process.
            if (!string.IsNullOrEmpty(Settings.LoginApiBaseUrl))
                LOGIN_API_BASE_URL = Settings.LoginApiBaseUrl;

            // Routes are resolved against this BaseAddress. When the base ends in "/", a route
            // such as "changepassword" is appended after the last segment. An override without a
            // trailing slash would have its last segment replaced instead. The 300-second timeout
            // covers every call on this client, including file uploads.
            _httpClientWithToken = new HttpClient
            {
                BaseAddress = new Uri(API_BASE_URL),
                Timeout = TimeSpan.FromSeconds(300)
            };

            // Added only here. ClearHttpClientHeaders empties DefaultRequestHeaders as a whole,
            // which removes this Accept entry together with Authorization.
            _httpClientWithToken.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Recomputed on each read from the static fields. The client id and secret travel in the
        /// query string, followed by a redirect to the app's custom URI scheme. For example, a
        /// login base ending in "/oauth2/" gives
        /// ".../oauth2/authorize?Client_Id=...&amp;Client_Secret=...&amp;redirect_uri=...".
        /// </summary>
        public static string LOGIN_URL => $"{ LOGIN_API_BASE_URL}authorize?Client_Id={ CLIENT_ID }&Client_Secret={ CLIENT_SECRET }&redirect_uri=lanritix://";

        /// <summary>
        /// Adds Authorization only when none is set and Settings holds both a token type and a
        /// token. For example, type "Bearer" with token "abc" sends "Authorization: Bearer abc".
        /// Once set, the header is never refreshed here, so a new token in Settings takes effect
        /// only after ClearHttpClientHeaders. With no stored token the request goes out without the
        /// header.
        /// </summary>
        private HttpClient GetHttpClientWithAuthKey()
        {
            if (_httpClientWithToken.DefaultRequestHeaders.Authorization == null
                && !string.IsNullOrEmpty(Settings.AccessTokenType)
                && !string.IsNullOrEmpty(Settings.AccessToken))
            {
                _httpClientWithToken.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(Settings.AccessTokenType, Settings.AccessToken);
            }

            return _httpClientWithToken;
        }

        /// <summary>
        /// GetOAuthTokenAsync calls this before exchanging a code and LogoutAsync calls it after
        /// logging out. In both cases the next GetHttpClientWithAuthKey call rebuilds Authorization
        /// from whatever Settings holds at that moment.
        /// </summary>
        public void ClearHttpClientHeaders()
        {
            if (_httpClientWithToken != null && _httpClientWithToken.DefaultRequestHeaders != null)
                _httpClientWithToken.DefaultRequestHeaders.Clear();
        }

        private string SerializeToJson(object obj) => JsonConvert.SerializeObject(obj);

        /// <summary>
        /// The central send path: func builds and sends one request, and the outcome comes back as
        /// a T instead of an HttpResponseMessage. A 2xx body is deserialized into T, while a
        /// non-2xx status or a thrown exception yields a T built by GenerateErroResponse. Unless
        /// ignoreErrorLog is true, each failure goes to crash tracking, the debug log and the
        /// server's error log. Both the success and the failure paths run CheckTrialPeriodExpired.
        /// </summary>
        private static async Task<T> TryInvoceAsync<T>(Func<Task<HttpResponseMessage>> func, bool ignoreErrorLog = false)
            where T : ApiResponse, new()
        {
            // Declared outside the try block so the catch block can still describe a response that
            // had already arrived, for example when deserializing a 200 body fails.
            HttpResponseMessage responseMessage = null;
            T result;

            try
            {
                responseMessage = await func();

                // Headers.Date is nullable, and a response without a Date header stores an empty
                // string. This runs before the status check, so failed responses update the stored
                // server time too.
                Settings.ServerDateTime = responseMessage.Headers.Date.ToString();

                if (!responseMessage.IsSuccessStatusCode)
                {
                    var responseData = await responseMessage.Content.ReadAsStringAsync();
                    // The first argument becomes Error, the full diagnostic line. The second
                    // strips the server's JSON wrapper to leave a message for the user, so a body
                    // of {"Error":"Invalid code"} becomes Invalid code. A body in any other shape
                    // passes through with only those two fragments removed wherever they occur.
                    result = GenerateErroResponse<T>($"API respons error: <{responseMessage.ReasonPhrase}> when try get request from {responseMessage.RequestMessage.RequestUri} with method {responseMessage.RequestMessage.Method} with error message {responseData}", responseData.Replace("{\"Error\":\"", "").Replace("\"}", ""));

                    // Runs regardless of ignoreErrorLog, so even an error-log request whose own
                    // reporting is suppressed can move the user to the trial screen.
                    CheckTrialPeriodExpired(result);

                    if (!ignoreErrorLog)
                    {
                        // The method is static, so it resolves an instance from the container. The
                        // report then goes out on the same shared token client, carrying whatever
                        // Authorization header that client holds.
                        var apiClient = IoC.Get<ApiClient>();
                        Crashes.TrackError(new Exception("API error:   " + result.Error));
                        DebugLogHelper.Write(result.Error);
                        // Awaited, so the failing call returns only after the report attempt
                        // finishes. SendErrorLogAsync passes ignoreErrorLog as true, so a failed
                        // report does not start another report.
                        await apiClient.SendErrorLogAsync(new SendErrorLogRequest
                        {
                            AppVersion = UpdateAppHelper.GetAppInfo(),
                            DeviceInfo = UpdateAppHelper.GetDeviceInfo(),
                            UserInfo = Settings.UserEmail,
                            ErrorInfo = result.Error
                        });
                    }

                    return result;
                }

                // A response body of null deserializes to a null T, which callers then receive as
                // a successful result. CheckTrialPeriodExpired returns early on null.
                var response = JsonConvert.DeserializeObject<T>(await responseMessage.Content.ReadAsStringAsync());

                // Also checked on 2xx responses, but it acts only when the deserialized object
                // reports Success as false and contains the trial sentence.
                CheckTrialPeriodExpired(response);

                return response;
            }
            catch (Exception ex)
            {
                // Starts from the exception message. When a response had already arrived, the
                // status code, request URI, method, every header and the body are appended, each
                // block separated by blank lines, and the stack trace goes last.
                var error = ex.Message;

                if (responseMessage != null)
                {
                    error += $"{Environment.NewLine}{Environment.NewLine}StatusCode: {responseMessage.StatusCode}";

                    if (responseMessage.RequestMessage != null)
                    {
                        if (!string.IsNullOrEmpty(responseMessage.RequestMessage.RequestUri.OriginalString))
                            error += Environment.NewLine + "RequestUri: " + responseMessage.RequestMessage.RequestUri.OriginalString;

                        if (!string.IsNullOrEmpty(responseMessage.RequestMessage.Method.ToString()))
                            error += Environment.NewLine + "Method: " + responseMessage.RequestMessage.Method.ToString();
                    }

                    if (responseMessage.Headers != null)
                    {
                        var headers = string.Empty;

                        // Each header becomes one line of the form "Key = v1,v2", with multiple
                        // values joined by commas.
                        foreach (var item in responseMessage.Headers)
                            headers += item.Key + " = " + string.Join(",", item.Value.ToArray()) + Environment.NewLine;

                        error += Environment.NewLine + Environment.NewLine + "Headrs: " + headers;
                    }

                    if (responseMessage.Content != null)
                    {
                        // Reading the content again works here because HttpClient's default send
                        // completes only after the whole body has been buffered.
                        var responseData = await responseMessage.Content.ReadAsStringAsync();
                        error += Environment.NewLine + Environment.NewLine + "ResponseContext: " + responseData;
                    }
                }

                error += Environment.NewLine + Environment.NewLine + "StackTrace: " + ex.StackTrace;

                // Passing "" makes GenerateErroResponse copy the whole diagnostic into
                // MessageError. Any message shown to the user from this path is therefore the
                // technical text, unless it matches the offline case.
                result = GenerateErroResponse<T>(error, "");

                // Unlike the status-code path, ErrorInfo here is the local error string. It holds
                // the same text as result.Error because that was built from it.
                if (!ignoreErrorLog)

                {
                    var apiClient = IoC.Get<ApiClient>();
                    Crashes.TrackError(new Exception("API error:   " + result.Error));
                    DebugLogHelper.Write(result.Error);
                    await apiClient.SendErrorLogAsync(new SendErrorLogRequest
                    {
                        AppVersion = UpdateAppHelper.GetAppInfo(),
                        DeviceInfo = UpdateAppHelper.GetDeviceInfo(),
                        UserInfo = Settings.UserEmail,
                        ErrorInfo = error
                    });
                }

                // Runs after the report here, which is the reverse of the status-code path, where
                // the trial check runs first.
                CheckTrialPeriodExpired(result);

                return result;
            }
        }

        /// <summary>
        /// An empty server message falls back to the full error text. A MessageError containing
        /// "NameResolutionFailure" is replaced by the localized offline text. For example, Error
        /// "NameResolutionFailure: host" with server message "" leaves Error unchanged and sets
        /// MessageError to Common_CannotActionWhileOffline. Both callers pass a non-null server
        /// message; a null one would make Contains throw.
        /// </summary>
        private static T GenerateErroResponse<T>(string errorMesage, string serverMessageError)
            where T : ApiResponse, new()
        {
            var result = new T
            {
                Error = errorMesage,
                MessageError = serverMessageError
            };

            if (result.MessageError == "")
            {
                result.MessageError = result.Error;
            }

            if (result.MessageError.Contains("NameResolutionFailure"))
            {
                result.MessageError = Res.Res.Common_CannotActionWhileOffline;
            }

            return result;
        }

        /// <summary>
        /// On a match it sets IsTrialPeriodExpired on NavigatedParamsService and navigates to
        /// TrialPeriodExpiredViewModel. This happens once per matching response, so several
        /// matching calls in flight each navigate.
        /// </summary>
        private static void CheckTrialPeriodExpired(ApiResponse apiResponse)
        {
            if (apiResponse == null)
                return;

            // Matched with an ordinal Contains, so the server text may have other words around it
            // but must include this exact sentence with the same casing.
            var errorMessage = "Your trial period has expired. Login to the web app to activate your subscription and continue tracking time";

            if (!apiResponse.Success && 
                ((!string.IsNullOrEmpty(apiResponse.Error) && apiResponse.Error.Contains(errorMessage)) ||
                (!string.IsNullOrEmpty(apiResponse.ErrorMessage) && apiResponse.ErrorMessage.Contains(errorMessage)) ||
                (!string.IsNullOrEmpty(apiResponse.MessageError) && apiResponse.MessageError.Contains(errorMessage))))
            {
                IoC.Get<NavigatedParamsService>().IsTrialPeriodExpired = true;
                IoC.Get<INavigationService>().For<TrialPeriodExpiredViewModel>().Navigate();
            }
        }

        /// <summary>
        /// Posts the current and new password together, authenticated with the stored token, to a
        /// route that is not scoped by firm id.
        /// </summary>
        public async Task<BoolResultResponse> ChangePasswordAsync(string currentPassword, string newPassword)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var data = new ChangePasswordArgs
                {
                    CurrentPassword = currentPassword,
                    NewPassword = newPassword,
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync("changepassword", stringContent);
            });
        }

        /// <summary>Asks the service to email a temporary password to the address.</summary>
        public async Task<ApiResponse> ForgotPasswordAsync(string email)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(new { Email = email }), System.Text.Encoding.UTF8, "application/json");
                // Uses the shared client directly instead of GetHttpClientWithAuthKey. It sends
                // whatever Authorization header is already present and never adds one. The
                // anonymous object serializes as {"Email":"..."}.
                return await _httpClientWithToken.PostAsync("forgotpassword", stringContent);
            });
        }

        //Notifications
        public async Task<ApiResponse> RegisterPushNotificationAsync()
        {
            // Registration and unregistration send the same firm, user and token triple. The token
            // comes from Settings.IosPushToken whatever the runtime platform is.
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var data = new Models.PushNotificationInfoModel
                {
                    FirmId = Settings.FirmId,
                    UserId = Settings.UserId,
                    TokenId = Settings.IosPushToken
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync("RegisterPushNotification", stringContent);
            });
        }

        public async Task<ApiResponse> UnregisterPushNotificationAsync()
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var data = new Models.PushNotificationInfoModel
                {
                    FirmId = Settings.FirmId,
                    UserId = Settings.UserId,
                    TokenId = Settings.IosPushToken
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                // Differs from RegisterPushNotificationAsync only in the route name. The payload
                // is built the same way from Settings.
                return await httpClient.PostAsync("UnRegisterPushNotification", stringContent);
            });
        }

        //GeoLocation
        public async Task<SendGeopositionResponse> SendGeoposionAsync(GeoLocationEvent geoLocationEvent)
        {
            // This overload puts the firm id first in the route. The time-card overload below
            // posts to a ClockInOut route with the firm id last.
            return await TryInvoceAsync<SendGeopositionResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(geoLocationEvent), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/geolocation", stringContent);
            });
        }

        public async Task<SendGeopositionResponse> SendGeoposionAsync(GeoLocationEventTimeCard geoLocationEvent)
        {
            return await TryInvoceAsync<SendGeopositionResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(geoLocationEvent), System.Text.Encoding.UTF8, "application/json");

                // Same serialization as the other overload. Only the payload type and the route
                // differ, and overload resolution picks between them by the argument's static
                // type.
                return await httpClient.PostAsync($"ClockInOut/GeoLocation/{ Settings.FirmId }", stringContent);
            });
        }

        public async Task<GetGeopositionResponse> GetGeoposionsAsync(int timeEntryId)
        {
            return await TryInvoceAsync<GetGeopositionResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Reads back the positions stored for one time entry, with the entry id sent as a
                // query value.
                return await httpClient.GetAsync($"{ Settings.FirmId }/geolocation?timeEntryId={ timeEntryId }");
            });
        }

        /// <summary>
        /// Passes ignoreErrorLog as true, so a failed report comes back as an error response
        /// without being reported again. Reporting it again would go through TryInvoceAsync, which
        /// would call this method again.
        /// </summary>
        public async Task<ApiResponse> SendErrorLogAsync(SendErrorLogRequest errorLog)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                HttpClient httpClient = GetHttpClientWithAuthKey();

                StringContent stringContent = new StringContent(JsonConvert.SerializeObject(errorLog), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync("errorlog", stringContent);

            }, true);
        }

        #region Time Card

        public async Task<OnTheClockDataResponse> GetOnTheClockDataAsync(int tab, int sortBy, int sortOrder, int employeeId)
        {
            return await TryInvoceAsync<OnTheClockDataResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // All four integers go into the query as given, with the firm id in the path.
                return await httpClient.GetAsync($"ClockInOut/GetOnTheClockData/{Settings.FirmId}?tab={tab}&sortBy={sortBy}&sortOrder={sortOrder}&employeeId={employeeId}");
            });
        }

        public async Task<OnTheClockTimerDataResponse> GetOnTheClockTimerDataAsync(int tab, int sortBy, int sortOrder, int employeeId)
        {
            return await TryInvoceAsync<OnTheClockTimerDataResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Same query shape as GetOnTheClockDataAsync, sent to the timer-data route.
                return await httpClient.GetAsync($"ClockInOut/GetOnTheClockTimerData/{Settings.FirmId}?tab={tab}&sortBy={sortBy}&sortOrder={sortOrder}&employeeId={employeeId}");
            });
        }

        public async Task<GetEmployeeTimeCardResponse> GetEmployeeTimeCardAsync(int employeeId)
        {
            return await TryInvoceAsync<GetEmployeeTimeCardResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Looks up one employee's time-card data by the id passed in, not the signed-in
                // user.
                return await httpClient.GetAsync($"ClockInOut/GetEmployeeTimeCardData/{Settings.FirmId}?employeeId={employeeId}");
            });
        }

        public async Task<GetScheduleColorsResponse> GetScheduleColorsAsync()
        {
            return await TryInvoceAsync<GetScheduleColorsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Firm-scoped read with no sync date, so each call returns whatever the server
                // sends for the whole firm.
                return await httpClient.GetAsync($"{Settings.FirmId}/schedulecolors");
            });
        }

        public async Task<GetSchedulesResponse> GetSchedulesAsync()
        {
            return await TryInvoceAsync<GetSchedulesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Uses the same route that AddScheduleAsync posts to; the HTTP method selects
                // reading or adding.
                return await httpClient.GetAsync($"{Settings.FirmId}/schedule");
            });
        }

        public async Task<ApiResponse> AddScheduleAsync(ScheduleModel schedule)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                HttpClient httpClient = GetHttpClientWithAuthKey();

                StringContent stringContent = new StringContent(JsonConvert.SerializeObject(schedule), System.Text.Encoding.UTF8, "application/json");

                // Posts the schedule as given, with no fields filled in from Settings.
                return await httpClient.PostAsync($"{ Settings.FirmId }/schedule", stringContent);
            });
        }

        public async Task<GetUserResponse> GetUserAsync()
        {
            return await TryInvoceAsync<GetUserResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Not scoped by firm id. The user is identified only by the Authorization header.
                return await httpClient.GetAsync("user");
            });
        }

        public async Task<FirmResponse> GetFirmAsync(int firmId)
        {
            return await TryInvoceAsync<FirmResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The firm id comes from the argument here, not from Settings.FirmId like most
                // routes.
                var response = await httpClient.GetAsync($"firm/{firmId}");

                // Reading the body here doesn't stop TryInvoceAsync from reading it again, because
                // the content is already buffered.
                var res = await response.Content.ReadAsStringAsync();

                return response;
            });
        }

        public async Task<TimeCardResponse> AddTimeCardNotifyAsync(string connectionId)
        {
            return await TryInvoceAsync<TimeCardResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Registers a SignalR connection for time-card notifications through the main
                // token client, not _signalRHttpClient. The request therefore carries both the
                // bearer header and the time-card key, and it sends no body.
                return await httpClient.PostAsync($"AddTimeCardNotify?firmId={ Settings.FirmId }&userId={ Settings.UserId }&authenticationKey={ TIMECARD_SIGNALR_AUTHENTICATION_KEY }&connectionID={ connectionId }", null);
            });
        }

        public async Task<TimeCardResponse> RemoveTimeCardNotifyAsync(string connectionId)
        {
            return await TryInvoceAsync<TimeCardResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Mirrors AddTimeCardNotifyAsync with the same query, sent to the remove route.
                return await httpClient.PostAsync($"RemoveTimeCardNotify?firmId={ Settings.FirmId }&userId={ Settings.UserId }&authenticationKey={ TIMECARD_SIGNALR_AUTHENTICATION_KEY }&connectionID={ connectionId }", null);
            });
        }

        public async Task<TimeCardResponse> GetTimeCardAsync()
        {
            return await TryInvoceAsync<TimeCardResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The firm id goes in the path and the user id in the query, both from Settings.
                return await httpClient.GetAsync($"clockInOut/TimeCard/{ Settings.FirmId }?userId={ Settings.UserId }");
            });
        }

        public async Task<SaveTimeCardResponse> SaveTimeCardAsync(TimeCardResponse timeCard)
        {
            return await TryInvoceAsync<SaveTimeCardResponse>(async () =>
            {
                // Overwrites UserId on the caller's object with the signed-in user before
                // serializing. The change runs inside the lambda, so it happens only once
                // TryInvoceAsync invokes it.
                timeCard.UserId = Settings.UserId;

                HttpClient httpClient = GetHttpClientWithAuthKey();

                StringContent stringContent = new StringContent(JsonConvert.SerializeObject(timeCard), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"clockInOut/TimeCard/{ Settings.FirmId }", stringContent);
            });
        }

        public async Task<TimeCardResponse> DeleteTimeCardAsync(int timeCardId)
        {
            return await TryInvoceAsync<TimeCardResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Sends the signed-in user and the card id as query values on a DELETE with no
                // body.
                return await httpClient.DeleteAsync($"clockInOut/TimeCard/{ Settings.FirmId }?userId={ Settings.UserId }&timeCardId={ timeCardId }");
            });
        }

        public async Task<GetTimeCardSummaryResponse> GetTimeCardSummaryAsync(int employeId, long fromDateEpoc, long toDateEpoc, bool isPaid)
        {
            return await TryInvoceAsync<GetTimeCardSummaryResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The booleans interpolate as "True" or "False". For example, employee 7 with
                // range 100 to 200 and isPaid false gives
                // "...?empId=7&fromDateEpoc=100&toDateEpoc=200&isPaid=False".
                return await httpClient.GetAsync($"clockInOut/TimeCardSummary/{ Settings.FirmId }?empId={ employeId }&fromDateEpoc={ fromDateEpoc }&toDateEpoc={ toDateEpoc }&isPaid={ isPaid }");
            });
        }

        public async Task<GetTimeClockSettingsResponse> GetTimeClockSettingsAsync()
        {
            return await TryInvoceAsync<GetTimeClockSettingsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // This and the next two settings reads are scoped only by firm id.
                return await httpClient.GetAsync($"clockInOut/GetTimeClockSettings/{ Settings.FirmId }");
            });
        }

        public async Task<GetTimeClockSettingNotificaitonResponse> GetTimeClockSettingNotificaitonResponseAsync()
        {
            return await TryInvoceAsync<GetTimeClockSettingNotificaitonResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"clockInOut/GetTimeClockSettingNotificaiton/{ Settings.FirmId }");
            });
        }

        public async Task<GetTimeClockOverTimeAlertResponse> GetTimeClockOverTimeAlertAsync()
        {
            return await TryInvoceAsync<GetTimeClockOverTimeAlertResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"clockInOut/GetTimeClockOverTimeAlert/{ Settings.FirmId }");
            });
        }

        public async Task<GetBreakRulesSettingsResponse> GetBreakRulesSettingsAsync()
        {
            return await TryInvoceAsync<GetBreakRulesSettingsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Unlike the other clock settings reads, this route also carries the signed-in
                // user id as a second path segment.
                var url = $"clockInOut/GetBreakRulesSetting/{ Settings.FirmId }/{Settings.UserId}";

                return await httpClient.GetAsync(url);
            });
        }
        #endregion

        #region TimeOff
        public async Task<GetTimeOffEntriesResponse> GetTimeOffEntriesAsync(int? page = 1, int? limit = 30, bool needAllData = false)
        {
            return await TryInvoceAsync<GetTimeOffEntriesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // needAllData forces lastsyncdate=0 instead of the stored sync date. A null page
                // or limit interpolates as nothing, so page null gives "page=&limit=30".
                var lastSyncDate = needAllData ? 0 : Settings.LastSyncDate;

                var urlParams = $"lastsyncdate={ lastSyncDate }&page={ page }&limit={ limit }";

                var url = $"PTO/{Settings.FirmId}/timeoffentries?{ urlParams }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<GetTimeOffCodesResponse> GetTimeOffCodesAsync(List<int> employeeIds, bool needAllData = false)
        {
            return await TryInvoceAsync<GetTimeOffCodesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The ids are joined with commas, so [4, 9] becomes "4,9" and an empty list
                // becomes "". A null list makes string.Join throw inside the lambda, which returns
                // an error response.
                var data = new GetTimeOffCodesArgs
                {
                    LastSyncDate = needAllData ? 0 : Settings.LastSyncDate,
                    EmployeeIds = string.Join(",", employeeIds)
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"PTO/{ Settings.FirmId }/timeoffCodes", stringContent);
            });
        }

        public async Task<GetTimeOffSettingsResponse> GetTimeOffSettingsAsync()
        {
            return await TryInvoceAsync<GetTimeOffSettingsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Firm-scoped read of time-off settings with no sync date or paging.
                var url = $"PTO/{Settings.FirmId}/timeoffsettings";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<ApiResponse> UpdateStatusesForTimeOffEntriesAsync(EntryStatus status, IEnumerable<TimeOffEntry> timeOffEntries, string rejectDescription = null)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // A null rejectDescription is sent as an empty string, never as JSON null.
                var request = new UpdateStatusesForTimeOffEntriesParams
                {
                    TimeOffIds = string.Empty,
                    Status = status,
                    RejectDescription = rejectDescription ?? string.Empty,
                };

                // Appends each id with a trailing comma, so ids 12 and 15 build "12,15,".
                foreach (var item in timeOffEntries)
                {
                    request.TimeOffIds += (item.TimeOffId.ToString() + ",");
                }

                // Drops the final comma, giving "12,15". With no entries the string is still
                // empty, so Remove(-1) throws and the call returns TryInvoceAsync's error response
                // without posting.
                request.TimeOffIds = request.TimeOffIds.Remove(request.TimeOffIds.Length - 1);

                var stringContent = new StringContent(JsonConvert.SerializeObject(request), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"PTO/{ Settings.FirmId }/timeoffstatusentries", stringContent);
            });
        }

        public async Task<SaveTimeOffEntriesResponse> SaveTimeOffEntriesAsync(SaveTimeOffEntriesRequest request)
        {
            return await TryInvoceAsync<SaveTimeOffEntriesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(request), System.Text.Encoding.UTF8, "application/json");

                // The request is posted as the caller built it, to the same route that
                // GetTimeOffEntriesAsync reads from.
                return await httpClient.PostAsync($"PTO/{ Settings.FirmId }/timeoffentries", stringContent);
            });
        }
        #endregion

        public async Task<EmployeesResponse> GetEmployeesAsync()
        {
            return await TryInvoceAsync<EmployeesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Incremental read: the server is asked for employees relative to
                // Settings.LastSyncDate.
                return await httpClient.GetAsync($"{ Settings.FirmId }/employees?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetIntacctTasksResponse> GetIntacctTasksAsync()
        {
            return await TryInvoceAsync<GetIntacctTasksResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // These four lookups share one shape: a firm-scoped GET with the stored sync date
                // and no paging.
                return await httpClient.GetAsync($"{ Settings.FirmId }/TaskIntacct?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetIntacctClassesResponse> GetIntacctClassesAsync()
        {
            return await TryInvoceAsync<GetIntacctClassesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/ClassIntacct?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetIntacctLocationsResponse> GetIntacctLocationsAsync()
        {
            return await TryInvoceAsync<GetIntacctLocationsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/LocationIntacct?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetIntacctDepartmentsResponse> GetIntacctDepartmentsAsync()
        {
            return await TryInvoceAsync<GetIntacctDepartmentsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/DepartmentIntacct?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetFirmStatusesResponse> GetFirmStatusesAsync()
        {
            return await TryInvoceAsync<GetFirmStatusesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Neither this nor GetProductsAsync is firm-scoped, and neither sends a sync date.
                return await httpClient.GetAsync($"firmstatuses");
            });
        }

        public async Task<GetProductsResponse> GetProductsAsync()
        {
            return await TryInvoceAsync<GetProductsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"products");
            });
        }

        public async Task<GetClientsResponse> GetClientsProjectsAsync(int? page = 1, int? limit = 300)
        {
            return await TryInvoceAsync<GetClientsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Multi-timer mode sends showBreaks=0 and any other mode sends 1. The default
                // limit of 300 is ten times that of the other paged calls, so the first page is
                // "...&page=1&limit=300&showBreaks=1" when multi-timers are off.
                var showBreaks = App.EnableMultiTimers ? 0 : 1;
                var url = $"{ Settings.FirmId }/clients?lastsyncdate={ Settings.LastSyncDate }&page={ page }&limit={ limit }&showBreaks={ showBreaks }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<GetActivityGroupsResponse> GetActivityGroupsAsync(bool needAllData = false)
        {
            return await TryInvoceAsync<GetActivityGroupsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Same rule as the other sync calls: needAllData sends 0 in place of
                // Settings.LastSyncDate.
                var lastSyncDate = needAllData ? 0 : Settings.LastSyncDate;

                var url = $"{ Settings.FirmId }/ActivityGroups?lastsyncdate={ lastSyncDate }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<AddClientResponse> AddClientAsync(string clientName)
        {
            return await TryInvoceAsync<AddClientResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Only the name is sent. The server assigns everything else, and the result comes
                // back in AddClientResponse.
                var data = new ClientArgs
                {
                    ClientName = clientName
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/clients", stringContent);
            });
        }

        public async Task<AddProjectResponse> AddProjectAsync(int clientId, string projectName)
        {
            return await TryInvoceAsync<AddProjectResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The project is tied to clientId as given; nothing here checks that the client
                // exists.
                var data = new ProjectArgs
                {
                    ClientId = clientId,
                    ProjectName = projectName,
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/projects", stringContent);
            });
        }

        public async Task<GetActivitiesResponse> GetActivitiesAsync()
        {
            return await TryInvoceAsync<GetActivitiesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Incremental firm-scoped reads, the same pattern as the employee and lookup
                // calls.
                return await httpClient.GetAsync($"{ Settings.FirmId }/activities?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetPayrollsResponse> GetPayrollsAsync()
        {
            return await TryInvoceAsync<GetPayrollsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/payrolls?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        /// <summary>
        /// Defaults needAllData to true, unlike the other sync calls, so callers get lastsyncdate=0
        /// unless they pass false.
        /// </summary>
        public async Task<GetTimeOffPayrollsResponse> GetTimeOffPayrollsAsync(List<int> employeeIds, bool needAllData = true)
        {
            return await TryInvoceAsync<GetTimeOffPayrollsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var data = new GetPayrollsArgs
                {
                    LastSyncDate = needAllData ? 0 : Settings.LastSyncDate,
                    EmployeeIds = string.Join(",", employeeIds)
                };

                // The second flag is checked after the first, so when a firm has both set the
                // second integration wins. With neither set, IntegrationType keeps its default
                // value. A null Settings.FirmModel throws here and becomes an error response.
                Integration? integrationType = null;

                if (Settings.FirmModel.IsIntegratedWithADP)
                    integrationType = Integration.ADP;

                if (Settings.FirmModel.IsIntegratedWithGusto)
                    integrationType = Integration.Gusto;

                if (integrationType != null)
                    data.IntegrationType = integrationType.Value;

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"PTO/{ Settings.FirmId }/timeoffpayrolls", stringContent);
            });
        }

        public async Task<GetClassesResponse> GetClassesAsync()
        {
            return await TryInvoceAsync<GetClassesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Firm-scoped class list, filtered by the stored sync date.
                return await httpClient.GetAsync($"{ Settings.FirmId }/classes?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<AddActivityResponse> AddActivitiyAsync(ActivityArgs activity)
        {
            return await TryInvoceAsync<AddActivityResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The ActivityArgs are serialized as given; unlike AddClientAsync, no wrapper
                // object is built here.
                var stringContent = new StringContent(JsonConvert.SerializeObject(activity), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/activities", stringContent);
            });
        }

        public async Task<GetLocksSettingsResponse> GetLocksSettingsAsync()
        {
            return await TryInvoceAsync<GetLocksSettingsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Reads the firm's lock settings with no sync date.
                return await httpClient.GetAsync($"{ Settings.FirmId }/locks");
            });
        }

        public async Task<GetTimeEntriesResponse> GetTimeEntriesAsync(int? page = 1, int? limit = 30, bool needAllData = false)
        {
            return await TryInvoceAsync<GetTimeEntriesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var lastSyncDate = needAllData ? 0 : Settings.LastSyncDate;

                // The inverse of App.EnableMultiTimers, sent as "True" or "False".
                // GetClientsProjectsAsync sends the same choice as 0 or 1 under a different
                // parameter name.
                var includeBreaks = !App.EnableMultiTimers;

                var urlParams = $"lastsyncdate={ lastSyncDate }&page={ page }&limit={ limit }&includeBreaks={ includeBreaks }";

                var url = $"{ Settings.FirmId }/timeentries?{ urlParams }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<AddTimeEntryResponse> AddTimeEntriesAsync(params TimeEntry[] timeEnties)
        {
            return await TryInvoceAsync<AddTimeEntryResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // params lets callers pass one entry or many. The entries are copied into a new
                // list inside the AddTimeEntriesArgs wrapper, and a null array makes ToList throw
                // inside the lambda.
                var stringContent = new StringContent(JsonConvert.SerializeObject(new AddTimeEntriesArgs
                {
                    TimeEntries = new List<TimeEntry>(timeEnties.ToList())
                }), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/timeentries", stringContent);
            });
        }

        public async Task<AddExpenseEntryResponse> AddExpenseEntriesAsync(params ExpenseEntry[] expenseEntries)
        {
            return await TryInvoceAsync<AddExpenseEntryResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Wraps the entries in an object. AddOrUpdateExpenseAsync posts to the same route
                // but sends a bare array.
                var stringContent = new StringContent(JsonConvert.SerializeObject(new AddExpenseEntriesArgs
                {
                    ExpenseEntries = new List<ExpenseEntry>(expenseEntries.ToList())
                }
                ), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/expenses", stringContent);
            });
        }
        #region For 'Pro' Firm plan - MultyTimers

        public async Task<UpdateTimeEntryStatusResponse> UpdateStatusesForTimeEntriesAsync(BatchStatus status, List<TimeEntry> timeEntries)
        {
            return await TryInvoceAsync<UpdateTimeEntryStatusResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Each entry sends only its id, its break flag, and a rejection note. The note is
                // sent only for BatchStatus.Reject and is null otherwise.
                var request = new BatchUpdateArgs();
                request.TimeEntries = new List<UpdateTimeEntriesStatusArgs>();
                foreach (var item in timeEntries)
                {
                    request.TimeEntries.Add(new UpdateTimeEntriesStatusArgs
                    {
                        TimeEntryId = item.TimeEntryId,
                        RejectionNote = status == BatchStatus.Reject ? item.RejectionNote : null,
                        IsBreakEntry = item.IsBreakEntry
                    });
                }

                var stringContent = new StringContent(JsonConvert.SerializeObject(request), System.Text.Encoding.UTF8, "application/json");

                // The enum member's name forms the last route segment, so BatchStatus.Reject posts
                // to "{firmId}/batch/Reject".
                return await httpClient.PostAsync($"{ Settings.FirmId }/batch/{ status.ToString() }", stringContent);
            });
        }

        #endregion

        public async Task<GetLocationsResponse> GetLocationsAsync()
        {
            return await TryInvoceAsync<GetLocationsResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Locations, task codes and litigation codes all use the same incremental,
                // firm-scoped GET.
                return await httpClient.GetAsync($"{ Settings.FirmId }/locations?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetTaskCodesResponse> GetTaskCodesAsync()
        {
            return await TryInvoceAsync<GetTaskCodesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/taskcodes?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<GetLitigationCodesResponse> GetLitigationCodesAsync()
        {
            return await TryInvoceAsync<GetLitigationCodesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/litigationcodes?lastsyncdate={ Settings.LastSyncDate }");
            });
        }

        public async Task<ExpensesResponse> AddOrUpdateExpenseAsync(List<ExpenseEntry> expenseEntries)
        {
            return await TryInvoceAsync<ExpensesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Serializes the list itself as a JSON array, unlike the object wrapper
                // AddExpenseEntriesAsync sends to this same route.
                var stringContent = new StringContent(JsonConvert.SerializeObject(expenseEntries), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/expenses", stringContent);
            });
        }

        public async Task<UpdateExpensesStatusResponse> UpdateStatusesForExpenseEntriesAsync(BatchStatus status, List<ExpenseEntry> expenseEntries)
        {
            return await TryInvoceAsync<UpdateExpensesStatusResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Each expense sends only its id and a rejection note, and the note is sent only
                // when status is Reject.
                var update = new UpdateExpenseEntriesStatusArgs();
                update.ExpenseEntries = new List<ExpenseEntryBatchUpdateObjectArg>();
                foreach (var item in expenseEntries)
                {
                    update.ExpenseEntries.Add(new ExpenseEntryBatchUpdateObjectArg
                    {
                        ExpenseEntryId = item.ExpenseId,
                        RejectionNote = status == BatchStatus.Reject ? item.RejectionNote : null
                    });
                }

                var stringContent = new StringContent(JsonConvert.SerializeObject(update), System.Text.Encoding.UTF8, "application/json");

                // The status interpolates by enum name, as in the time-entry batch route, for
                // example "{firmId}/expenses/Reject".
                return await httpClient.PostAsync($"{ Settings.FirmId }/expenses/{ status }", stringContent);
            });
        }

        public async Task<BoolResultResponse> SetUserRateAsync(decimal rate)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Only the rate is sent; the user is identified by the Authorization header.
                var data = new UserRateArgs
                {
                    Rate = rate
                };

                var stringContent = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/userrate", stringContent);
            });
        }

        public async Task<GetRateResponse> GetRateAsync(GetRateArgs args)
        {
            return await TryInvoceAsync<GetRateResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // This and the next three methods post the caller's args unchanged to firm-scoped
                // routes.
                var stringContent = new StringContent(JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/rate", stringContent);
            });
        }

        public async Task<ApiResponse> SaveStripeInfoAsync(SaveStripeInfoArgs args)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/stripe", stringContent);
            });
        }

        public async Task<ApiResponse> PayForInvoiceAsync(PayForInvoiceArgs args)
        {
            return await TryInvoceAsync<ApiResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/payments", stringContent);
            });
        }

        public async Task<AddInvoiceResponse> AddInvoiceAsync(InvoiceArgs args)
        {
            return await TryInvoceAsync<AddInvoiceResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "application/json");

                return await httpClient.PostAsync($"{ Settings.FirmId }/invoices", stringContent);
            });
        }

        public async Task<GetInvoicesResponse> GetInvoicesAsync()
        {
            return await TryInvoceAsync<GetInvoicesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Invoices are read incrementally by sync date, without paging.
                var url = $"{ Settings.FirmId }/invoices?lastsyncdate={ Settings.LastSyncDate }";

                return await httpClient.GetAsync(url);
            });
        }

        /// <summary>
        /// Goes around TryInvoceAsync, so this call stores no server date, sends no error report,
        /// runs no trial check and does no offline mapping. A failed status puts the raw body into
        /// both Error and MessageError. An exception fills only Error with its message.
        /// </summary>
        public async Task<DownloadInvoiceResponse> GetInvoicePdfAsync(int invoiceId)
        {
            var response = new DownloadInvoiceResponse();
            try
            {
                var httpClient = GetHttpClientWithAuthKey();

                var url = $"{ Settings.FirmId }/downloadInvoicePdf/{ invoiceId }";

                var responseMessage = await httpClient.GetAsync(url);

                if (responseMessage.IsSuccessStatusCode)
                {
                    // The PDF is returned as raw bytes, and the body is not parsed.
                    response.InvoicePdf = await responseMessage.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    var responseData = await responseMessage.Content.ReadAsStringAsync();
                    response.Error = responseData;
                    response.MessageError = responseData;
                }

                return response;
            }
            catch (Exception ex)
            {
                response.Error = ex.Message;
                return response;
            }
        }

        public async Task<BoolResultResponse> DeleteInvoiceAsync(int invoiceId)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var url = $"{ Settings.FirmId }/invoices/{ invoiceId }";

                // Deletes an invoice by id using the HTTP DELETE method.
                return await httpClient.DeleteAsync(url);
            });
        }

        public async Task<BoolResultResponse> FinalizeInvoiceInvoiceAsync(int invoiceId)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Finalizing and unfinalizing both use GET on their own routes; the invoice id
                // goes in the path.
                return await httpClient.GetAsync($"{ Settings.FirmId }/finalizeInvoice/{ invoiceId }");
            });
        }

        public async Task<BoolResultResponse> UnfinalizeInvoiceInvoiceAsync(int invoiceId)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                return await httpClient.GetAsync($"{ Settings.FirmId }/unFinalizeInvoice/{ invoiceId }");
            });
        }

        public async Task<ExpensesResponse> GetExpensesAsync(int? page = 1, int? limit = 30, bool needAllData = false)
        {
            return await TryInvoceAsync<ExpensesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Paged like time entries, and needAllData again replaces the stored sync date
                // with 0.
                var lastSyncDate = needAllData ? 0 : Settings.LastSyncDate;

                var urlParams = $"lastsyncdate={ lastSyncDate }&page={ page }&limit={ limit }";

                var url = $"{ Settings.FirmId }/expenses?{ urlParams }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<ExpenseTypesResponse> GetExpenseTypesAsync()
        {
            return await TryInvoceAsync<ExpenseTypesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Expense types are read incrementally, with no paging.
                var url = $"{ Settings.FirmId }/expensetypes?lastsyncdate={ Settings.LastSyncDate }";

                return await httpClient.GetAsync(url);
            });
        }

        public async Task<BoolResultResponse> TimerAsync(TimerArgs args)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "application/json");

                // Posts TimerArgs as given to the singular "timer" route. The timer list calls
                // below use "timers".
                return await httpClient.PostAsync($"{ Settings.FirmId }/timer", stringContent);
            });
        }

        public async Task<GetTimersResponse> GetTimersAsync()
        {
            return await TryInvoceAsync<GetTimersResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Reads the firm's timers; SaveTimerAsync and DeleteTimerAsync write to the same
                // route.
                return await httpClient.GetAsync($"{ Settings.FirmId }/timers");
            });
        }

        public async Task<SaveTimerResponse> SaveTimerAsync(ExTimerEntry timer)
        {
            return await TryInvoceAsync<SaveTimerResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var stringContent = new StringContent(JsonConvert.SerializeObject(timer), System.Text.Encoding.UTF8, "application/json");

                // Posts the whole timer entry, serialized as given.
                return await httpClient.PostAsync($"{ Settings.FirmId }/timers", stringContent);
            });
        }

        public async Task<BoolResultResponse> DeleteTimerAsync(int timerId)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The timer id goes in the path of the DELETE request.
                return await httpClient.DeleteAsync($"{ Settings.FirmId }/timers/{ timerId }");
            });
        }

        public async Task<BoolResultResponse> LogoutAsync()
        {
            const string url = "logout";

            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                // The finally block clears headers whether the post succeeds or throws. The
                // rethrown exception then reaches TryInvoceAsync's catch block and becomes an
                // error response.
                try
                {
                    var httpClient = GetHttpClientWithAuthKey();

                    return await httpClient.PostAsync(url, null);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // GetHttpClientWithAuthKey rebuilds the header whenever it is missing. Later
                    // calls therefore authenticate again unless the stored token in Settings has
                    // also been cleared.
                    ClearHttpClientHeaders();
                }
            });
        }

        public async Task<UploadImagesExpenseResponse> UploadImagesExpenseAsync(int expenseid, string fileName, Stream stream)
        {

            return await TryInvoceAsync<UploadImagesExpenseResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // The whole stream is read into memory from its current position before sending.
                // The stream is not disposed here.
                var formContent = new MultipartFormDataContent();
                var file = new ByteArrayContent(ReadFully(stream));

                // The same fileName is used as both the form field name and the file name of the
                // single part.
                formContent.Add(file, fileName, fileName);

                var url = $"{ Settings.FirmId }/expensefiles/{ expenseid }";

                return await httpClient.PostAsync(url, formContent);
            });

        }
        /// <summary>
        /// Copies through a 16 KB buffer until Read returns 0, so it works for streams that can't
        /// seek or report a length. For example, a 40 KB stream is read as 16, 16 and 8 KB, then 0
        /// ends the loop.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        public async Task<BoolResultResponse> DeleteImagesExpenseAsync(int expenseid)
        {
            return await TryInvoceAsync<BoolResultResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                var url = $"{ Settings.FirmId }/expensefiles/{ expenseid }";

                // Uses the same route that UploadImagesExpenseAsync posts to, with the DELETE
                // method.
                return await httpClient.DeleteAsync(url);
            });
        }

        public async Task<AddMultipleTimersGroupResponse> AddMultipleTimersGroup(string connectionID)
        {
            return await TryInvoceAsync<AddMultipleTimersGroupResponse>(async () =>
            {
                // Built on the first call and kept afterwards. It targets API_BASE_URL_SIGNALR and
                // never gets the bearer header.
                if (_signalRHttpClient == null)
                {
                    _signalRHttpClient = new HttpClient
                    {
                        BaseAddress = new Uri(API_BASE_URL_SIGNALR),
                        Timeout = TimeSpan.FromSeconds(300)
                    };

                    _signalRHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                }

                // Sends no body. The firm, user, timers key and connection id all travel in the
                // query string.
                return await _signalRHttpClient.PostAsync($"TimeEntry/AddMultipleTimersGroup?firmId={ Settings.FirmId }&userId={ Settings.UserId }&authenticationKey={ TIMERS_SIGNALR_AUTHENTICATION_KEY }&connectionID={ connectionID }", null);
            });
        }



        public async Task<GetChatbotMessagesResponse> GetChatbotMessagesAsync()
        {
            return await TryInvoceAsync<GetChatbotMessagesResponse>(async () =>
            {
                var httpClient = GetHttpClientWithAuthKey();

                // Replaces every "v1" in the whole base URL string with "v2", so a base ending
                // "/v1/x/" becomes "/v2/x/".
                var chatbotBaseAddress = new Uri(httpClient.BaseAddress.ToString().Replace("v1", "v2"));

                // Passing an absolute Uri makes HttpClient ignore BaseAddress for this request
                // while keeping the shared headers.
                return await httpClient.GetAsync(new Uri(chatbotBaseAddress, $"{Settings.FirmId}/chatbotmessage/"));
            });
        }



        #region Login

        public async Task<GetOAuthTokenResponse> GetOAuthTokenAsync(string code)
        {
            return await TryInvoceAsync<GetOAuthTokenResponse>(async () =>
            {
                // Drops any stale Authorization first. Once the caller stores the new token in
                // Settings, the next authorized call builds a fresh header.
                ClearHttpClientHeaders();

                // Created once and reused. With a null LOGIN_API_BASE_URL, new Uri throws here and
                // the call returns an error response.
                if (_loginHttpClient == null)
                {
                    _loginHttpClient = new HttpClient
                    {
                        BaseAddress = new Uri(LOGIN_API_BASE_URL),
                        Timeout = TimeSpan.FromSeconds(300)
                    };
                }

                // Sends an authorization_code grant as form fields, carrying the client id and the
                // code from the authorize redirect. The client secret is not part of this request.
                var content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("Client_Id", CLIENT_ID),
                        new KeyValuePair<string, string>("Code", code),
                        new KeyValuePair<string, string>("grant_type", "authorization_code"),

                    });

                // The route is resolved against the login base, so a base ending "/oauth2/" posts
                // to ".../oauth2/token".
                return await _loginHttpClient.PostAsync("token", content);
            });
        }
        #endregion
    }
}
