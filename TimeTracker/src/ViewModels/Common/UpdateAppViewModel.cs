/*
 * Shows the installed and store version numbers and opens the store page through its command.
 */
using System.Windows.Input;
using Caliburn.Micro;
using Plugin.LatestVersion;
using TimeTracker.Helpers;
using Xamarin.Forms;

namespace TimeTracker.ViewModels.Common
{
    /// <summary>The screen UpdateAppHelper opens when a newer version is in the store.</summary>
    public class UpdateAppViewModel : Screen
    {
        public UpdateAppViewModel()
        {
            UpdateCommand = new Command(UpdateAppHelper.OpenAppInStore);
        }

        /// <summary>
        /// Read from the installed package each time the view binds it.
        /// </summary>
        public string CurrentVer => CrossLatestVersion.Current.InstalledVersionNumber;

        public string LatestVer { get; private set; }

        public ICommand UpdateCommand { get; }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // LatestVer has a plain auto-property setter, so its change is raised by hand once the
            // store answers.
            LatestVer = await CrossLatestVersion.Current.GetLatestVersionNumber();
            NotifyOfPropertyChange(nameof(LatestVer));
        }
    }
}
