using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeTracker.API;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// Choice of the firm to work in, for a user who belongs to several: lists the user's firms with
    /// their status and the user's role, and signs in the one tapped.
    /// </summary>
    public class FirmSelectViewModel : BaseViewModel
    {
        /// <summary>One row of the list.</summary>
        public class FirmItem
        {
            public Firm Firm { get; set; }
            public FirmStatus FirmStatusId => Firm.FirmStatusId;
            public string Info => (Firm.IsAdmin ? FirmSelect_Admin : FirmSelect_User)
                + (Firm.FirmStatusId == FirmStatus.TrialExpired ? ", " + Common_TrialExpired : "");
        }

        private List<FirmItem> _firms;

        public List<FirmItem> Firms
        {
            get => _firms;
            set { _firms = value; OnPropertyChanged(); }
        }

        public ICommand SignOutCommand { get; }

        public override bool ShowMainMenuBySwipe => false;

        public FirmSelectViewModel()
        {
            SignOutCommand = new Command(async () => await LogOutAsync(false));
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            ShowBusy(Common_GettingUserData);
            var response = await _apiClient.GetUserAsync();
            HideBusy();
            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError);
                return;
            }
            Settings.HasSeveralFirms = response.Firms?.Count > 1;
            Firms = response.Firms?.Select(f => new FirmItem { Firm = f }).ToList();
        }

        /// <summary>Signs in the firm tapped in the list.</summary>
        public async Task SelectFirmAsync(ListView list)
        {
            if (!(list.SelectedItem is FirmItem item) || IsBusy)
                return;
            list.SelectedItem = null;
            IsBusy = true;
            try
            {
                await CheckFirmAsync(new GetUserResponse { Success = true, Firms = new List<Firm> { item.Firm } });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
