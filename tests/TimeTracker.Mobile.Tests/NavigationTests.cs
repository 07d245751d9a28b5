/*
 * Checks that the navigation adapter builds a page for a view model, sets parameters on it and
 * activates it. It also checks that the page beneath the top one can be removed, and that going
 * back deactivates the view model.
 */
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.CustomCaliburn;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    [Collection("Service")]
    public class NavigationTests
    {
        /// <summary>
        /// Takes the fixture only to join the "Service" collection, so xUnit runs this test one at
        /// a time with that collection's other tests.
        /// </summary>
        public NavigationTests(ServiceFixture service)
        {
        }

        public class DetailsViewModel : Screen
        {
            public bool IsNewInvoice { get; set; }
        }

        [Fact]
        public async Task Navigation_passes_parameters_activates_and_can_drop_the_pages_below()
        {
            var root = new ContentPage();
            var navigationPage = new NavigationPage(root);
            var navigation = new TimeTrackerNavigationPageAdapter(navigationPage);

            await navigation.For<DetailsViewModel>().Navigate();
            await navigation.For<DetailsViewModel>().WithParam(x => x.IsNewInvoice, true).Navigate(true);
            var top = (DetailsViewModel)navigationPage.CurrentPage.BindingContext;
            Assert.True(top.IsNewInvoice);
            Assert.True(top.IsActive);

            // Drops the first details page, which leaves the root directly beneath the top page.
            navigation.RemovePrevPage();
            Assert.Equal(new[] { root, navigationPage.CurrentPage }, navigationPage.Navigation.NavigationStack.ToArray());

            await navigation.GoBackAsync();
            Assert.Same(root, navigationPage.CurrentPage);
            Assert.False(top.IsActive);
        }
    }
}
