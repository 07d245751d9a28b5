/*
 * Runs the app's API client and data service against a local REST service. The flow is: sign in
 * through the authorize form, exchange the returned code for a token, choose a firm, then sync.
 * Settings are static and shared, so the constructor resets multi-timer mode and the last sync
 * date before each test, and each test signs in again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Models;
using TimeTracker.Services;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>The app's ApiClient and DataService against the REST service stand-in.</summary>
    [Collection("Service")]
    public class RestServiceTests
    {
        private readonly ServiceFixture _service;
        private readonly string _standIn;

        public RestServiceTests(ServiceFixture service)
        {
            _service = service;
            // Starts the service and keeps its base address for the raw HTTP calls.
            _standIn = service.StartStandIn();
            App.EnableMultiTimers = false;
            Settings.LastSyncDate = 0;
        }

        /// <summary>The sign-in page's form sent, its code exchanged through ApiClient, the token kept as the app keeps it.</summary>
        private async Task SignInAsync(string email, string password)
        {
            // Redirects stay off so that the authorize answer's Location header can be read; its
            // query carries the code.
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var answer = await http.PostAsync(_standIn + "/restservice/oauth2/authorize", new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["Client_Id"] = ApiClient.CLIENT_ID ?? "", ["redirect_uri"] = "trackerapp://", ["username"] = email, ["password"] = password,
                }));
                // The code is whatever follows "?code=" in the redirect query.
                var token = await IoC.Get<ApiClient>().GetOAuthTokenAsync(answer.Headers.Location.Query.Substring("?code=".Length));
                Assert.True(token.Success);
                // Keeps the token in settings, where later API calls read it.
                Settings.AccessToken = token.AccessToken;
                Settings.AccessTokenType = token.TokenType;
            }
        }

        private async Task<DataService> ChooseFirmAsync(int firmId)
        {
            var api = IoC.Get<ApiClient>();
            // The firm id and firm model must be in settings before the data service is created.
            Settings.FirmId = firmId.ToString();
            Settings.FirmModel = new FirmModelResponse
            {
                Firm = (await api.GetUserAsync()).Firms.Single(f => f.FirmId == firmId),
                FirmResponse = await api.GetFirmAsync(firmId),
            };
            return _service.NewDataService(out _);
        }

        [Fact]
        public async Task Signing_in_and_the_full_sync_fill_the_cache_from_the_service()
        {
            await SignInAsync("anna@example.com", "Secret123!");
            Assert.Equal(new[] { 101, 102 }, (await IoC.Get<ApiClient>().GetUserAsync()).Firms.Select(f => f.FirmId));
            var dataService = await ChooseFirmAsync(101);

            // A null result means the sync succeeded; a failure comes back as a message.
            Assert.Null(await dataService.FullDataSync());

            Assert.True(Settings.FirmModel.FirmResponse.IsAdmin);
            Assert.Equal(new[] { "Acme", "Acme : Website" }, dataService.GetActiveClientProjects().Select(c => c.Name));
            Assert.Equal(2, dataService.GetActiveEmployees().Count());
            // Because the constructor reset this to 0, a nonzero value proves that this sync set
            // it.
            Assert.NotEqual(0, Settings.LastSyncDate);
        }

        [Fact]
        public async Task A_changed_password_is_checked_against_the_current_one()
        {
            await SignInAsync("ben@example.com", "Secret123!");
            var api = IoC.Get<ApiClient>();

            Assert.Equal("The current password is incorrect.", (await api.ChangePasswordAsync("wrong", "New456!")).MessageError);
            Assert.True((await api.ChangePasswordAsync("Secret123!", "New456!")).Result);

            // Signing in with the new password proves the change took effect.
            await SignInAsync("ben@example.com", "New456!");
        }

        [Fact]
        public async Task A_firm_whose_trial_has_ended_stops_the_sync_and_opens_the_trial_screen()
        {
            await SignInAsync("anna@example.com", "Secret123!");
            var dataService = await ChooseFirmAsync(102);
            // Cleared first, so the assertion shows that the sync set the flag.
            IoC.Get<NavigatedParamsService>().IsTrialPeriodExpired = false;

            // Moves the firm's trial end to yesterday through the service's own endpoint.
            using (var http = new HttpClient())
                (await http.PostAsJsonAsync(_standIn + "/stub/firms/102/trialend", new { date = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") })).EnsureSuccessStatusCode();

            Assert.StartsWith("Your trial period has expired.", await dataService.FullDataSync());
            Assert.True(IoC.Get<NavigatedParamsService>().IsTrialPeriodExpired);
        }
    }
}
