/*
 * Drives the project screens end to end on the UI thread, starting each test at the Projects page
 * and moving through the app by tapping named commands. The shared AppScreens helpers supply the
 * page stack, the current page, control lookup, waiting and the last shown message. The tests
 * cover adding a client and a project, cancelling and saving an edit, and creating a client from a
 * search picker.
 */
using System.Linq;
using System.Threading.Tasks;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>Projects: the list, a client and a project added through the add choice.</summary>
    [Collection("Service")]
    public class ProjectScreensTests : AppScreens
    {
        public ProjectScreensTests(ServiceFixture service) : base(service)
        {
        }

        [Fact]
        public void Projects_list_and_a_new_client_and_project_added_from_it() => OnUiThread(async () =>
        {
            var page = await StartAsync(NavigationMenuPage.Projects);
            // The page starts with exactly one project listed.
            Assert.Equal(new[] { "Acme : Website" }, ((ProjectsViewModel)page.BindingContext).Projects.Select(p => p.Name));

            // A client has to exist before a project can pick it, so the client is added first
            // through the same add choice.
            await Tap(page, "GoToNewProjectPage");
            await Tap(Current, "CreateNewClient");
            Find<Controls.ExEntry>(Current).Single().Text = "Globex";
            await Tap(Current, "AddClientAsync");

            await Tap(Current, "GoToNewProjectPage");
            await Tap(Current, "CreateNewProject");
            var client = Find<Controls.SearchPickerControl>(Current).Single();
            // The client is chosen by setting the picker's SelectedItem directly rather than
            // through its search UI.
            client.SelectedItem = client.Items.Single(c => c.Name == "Globex");
            Find<Controls.ExEntry>(Current).Single().Text = "Audit";
            await Tap(Current, "AddProjectAsync");

            // After the project is added, the add pages are gone and only the project list remains
            // on the stack.
            Assert.Equal(new[] { "ProjectsView" }, Stack.Select(p => p.GetType().Name));
            var projects = ((ProjectsViewModel)Current.BindingContext).Projects;
            // The new project is listed ahead of the one that was already there, and it takes the
            // number 0002.
            Assert.Equal(new[] { "Globex : Audit", "Acme : Website" }, projects.Select(p => p.Name));
            Assert.Equal("0002", projects[0].Number);
        });

        [Fact]
        public void A_project_edit_is_dropped_by_cancel_and_kept_by_save() => OnUiThread(async () =>
        {
            var project = ((ProjectsViewModel)(await StartAsync(NavigationMenuPage.Projects)).BindingContext).Projects.Single();
            // The edit runs twice on the same project object: first it is cancelled, then it is
            // saved.
            foreach (var save in new[] { false, true })
            {
                var edit = new AddOrEditProjectViewModel { Parameter = project };
                // The view model is activated by hand, as navigation would, so that it loads the
                // project from Parameter before the name is changed.
                await ((Caliburn.Micro.IActivate)edit).ActivateAsync();
                edit.Project.ProjectName = "Intranet";
                if (save)
                    edit.SaveAsync();
                else
                    edit.Cancel();
                // The check runs right after the call, so it reads whatever the call has already
                // written back to the shared project.
                Assert.Equal(save ? "Intranet" : "Website", project.ProjectName);
            }
        });

        /// <summary>Opened from a search picker, the new client goes back past the picker and the choice to the page that asked, picked.</summary>
        [Fact]
        public void A_client_added_from_a_picker_returns_to_the_asking_page_as_its_choice() => OnUiThread(async () =>
        {
            await StartAsync(NavigationMenuPage.Projects);
            await Tap(Current, "GoToNewProjectPage");
            await Tap(Current, "CreateNewProject");
            var addProject = (AddProjectViewModel)Current.BindingContext;
            // The picker is opened with the new-project page's own client list and a create
            // button, as if that page had asked for it.
            await Caliburn.Micro.IoC.Get<Caliburn.Micro.Xamarin.Forms.INavigationService>().For<SearchPickerViewModel>()
                .WithParam(x => x.Parameter, new API.SearchPickerParameters { Items = addProject.Clients.Cast<API.PickerItem>().ToList(), ShowCreateButton = true }).Navigate();
            ((SearchPickerViewModel)Current.BindingContext).HeaderCreateAction();
            // Navigation after the header action is asynchronous, so the test waits until the
            // client-or-project choice page is current.
            await Until(() => Current.BindingContext is AddClientProjectViewModel);
            await Tap(Current, "CreateNewClient");
            await Tap(Current, "AddClientAsync");
            // Adding a client with an empty name shows a message and stays on the page.
            Assert.EndsWith("Field cannot be empty", await ShownMessage());
            Find<Controls.ExEntry>(Current).Single().Text = "Initech";
            await Tap(Current, "AddClientAsync");

            // The picker and the add-client page have been removed, leaving the choice page under
            // the page that asked.
            Assert.Equal(new[] { "ProjectsView", "AddClientProjectView", "AddProjectView" }, Stack.Select(p => p.GetType().Name));
            Assert.Equal("Initech", addProject.SelectedClient.Name);
        });
    }
}
