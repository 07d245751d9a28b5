/*
 * Runs ApiClient against a shared ServiceFixture whose Routes map a request path to a status code
 * and a body, so each test sets its own answer before calling. Settings.FirmId is static state and
 * shows up as the path prefix 7/ in the employees route. The tests check how a success, an error
 * status and a trial-expired answer come back in the response. They also check what each answer
 * changes in Settings, NavigatedParamsService and the fixture's navigation page.
 */
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.API.Requests;
using TimeTracker.Services;
using TimeTracker.ViewModels;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// xUnit does not run tests of the same collection in parallel, and these tests change static
    /// Settings and the shared routes.
    /// </summary>
    [Collection("Service")]
    public class ApiClientTests
    {
        private readonly ServiceFixture _service;

        public ApiClientTests(ServiceFixture service)
        {
            _service = service;
        }

        [Fact]
        public async Task A_success_answer_is_read_into_the_response_and_keeps_the_server_date()
        {
            Settings.FirmId = "7";
            _service.Routes["7/employees"] = r => (200, "{\"Success\":true,\"ServerTime\":1700000000,\"Employees\":[{\"EmployeeId\":3,\"FullName\":\"Ann Lee\",\"IsActive\":true}]}");

            var response = await IoC.Get<ApiClient>().GetEmployeesAsync();

            Assert.True(response.Success);
            Assert.Equal(1700000000, response.ServerTime);
            Assert.Equal("Ann Lee", response.Employees.Single().FullName);
            // Filling ServerDateTime is a side effect of reading the answer.
            Assert.False(string.IsNullOrEmpty(Settings.ServerDateTime));
        }

        [Fact]
        public async Task An_error_answer_becomes_a_failed_response_with_the_servers_message()
        {
            _service.Routes["errorlog"] = r => (400, "{\"Error\":\"Bad request\"}");

            var response = await IoC.Get<ApiClient>().SendErrorLogAsync(new SendErrorLogRequest { ErrorInfo = "x" });

            Assert.False(response.Success);
            Assert.Equal("Bad request", response.MessageError);
            // The Error text names the HTTP method, here POST for the error log.
            Assert.Contains("with method POST", response.Error);
        }

        [Fact]
        public async Task The_trial_expired_answer_opens_the_trial_screen()
        {
            Settings.FirmId = "7";
            _service.Routes["products"] = r => (200, "{\"Success\":false,\"ErrorMessage\":\"Your trial period has expired. Login to the web app to activate your subscription and continue tracking time.\"}");

            var response = await IoC.Get<ApiClient>().GetProductsAsync();

            Assert.False(response.Success);
            Assert.True(IoC.Get<NavigatedParamsService>().IsTrialPeriodExpired);
            // The navigation page now shows the trial screen's view model.
            Assert.IsType<TrialPeriodExpiredViewModel>(_service.NavigationPage.CurrentPage.BindingContext);
        }
    }
}
