/*
 * Keeps a sorted list of the firm's active projects, loaded from the data service on every
 * activation and reloaded when a data sync or a ClientProject pick message arrives. Entries
 * without a project id are dropped, and both bound properties are raised by hand after each load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Messages;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The firm's projects (ProjectsView): each active project with its client, by name. A new one
    /// is added through the add client/project choice.
    /// </summary>
    public class ProjectsViewModel : BaseViewModel, IHandle<DataSyncedMessage>, IHandle<ItemSelectedFromPickerMessage>
    {
        public List<ClientProject> Projects { get; private set; }

        public bool IsNoRecords { get; private set; }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Projects));
            // Projects is only null before the first LoadProjects, which always assigns a list, so
            // the subscription is made once, on the first activation.
            if (Projects == null)
                _eventAggregator.SubscribeOnPublishedThread(this);
            LoadProjects();
        }

        private void LoadProjects()
        {
            _dataService.CleanClientProjectsCache();
            // A null ProjectId counts as 0, so client-only entries are left out; projects with the
            // same name are ordered by client name.
            Projects = _dataService.GetActiveClientProjects()
                .Where(x => (x.ProjectId ?? 0) != 0)
                .OrderBy(x => x.ProjectName)
                .ThenBy(x => x.ClientName)
                .ToList();
            // Both properties have private setters without notification, so these two calls are
            // what updates the view.
            IsNoRecords = Projects.Count == 0;
            OnPropertyChanged(nameof(Projects));
            OnPropertyChanged(nameof(IsNoRecords));
        }

        public void GoToDetailsPage(ListView listView)
        {
            listView.SelectedItem = null;
        }

        public async Task GoToNewProjectPage()
        {
            await _navigationService.For<AddClientProjectViewModel>().Navigate(true);
        }

        public Task HandleAsync(DataSyncedMessage message, CancellationToken cancellationToken)
        {
            LoadProjects();
            return Task.CompletedTask;
        }

        /// <summary>A client or project just added comes as if picked: the list shows it.</summary>
        public Task HandleAsync(ItemSelectedFromPickerMessage message, CancellationToken cancellationToken)
        {
            if (message.Item is ClientProject)
                LoadProjects();
            return Task.CompletedTask;
        }
    }
}
