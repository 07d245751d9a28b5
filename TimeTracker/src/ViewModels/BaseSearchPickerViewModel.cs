/*
 * Runs a picker page set up by the SearchPickerParameters placed in Parameter before the page is
 * shown; activation copies the title and the create-button flag from it. While the page is active,
 * _navParamsService.IsInSearchPickerView is true, and deactivation clears it. A chosen item is
 * broadcast as ItemSelectedFromPickerMessage before the page goes back, so subscribers such as
 * AddProjectViewModel receive it. The header create action opens AddClientProjectViewModel.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using isCaliburn = Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.Messages;
using TimeTracker.Res;
using Caliburn.Micro;

namespace TimeTracker.ViewModels
{
    public class BaseSearchPickerViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>Here we are storing passed navigation parameter</summary>
        private SearchPickerParameters _parameter;

        public SearchPickerParameters Parameter
        {
            get => _parameter;
            set
            {
                _parameter = value;
                this.OnPropertyChanged(nameof(Parameter));
            }
        }

        /// <summary>Define if we need to show Create button in the header of the page</summary>
        private bool _showCreateButton;
        public bool ShowCreateButton
        {
            get => _showCreateButton;
            set
            {
                _showCreateButton = value;
                this.OnPropertyChanged(nameof(ShowCreateButton));
                NotifyOfPropertyChange(() => ShowCreateButton);
            }
        }

        /// <summary>Populate page title, depends on which type of picker we are creating</summary>
        private string _dialogTitle;
        public string DialogTitle
        {
            get => _dialogTitle;
            set
            {
                _dialogTitle = value;
                this.OnPropertyChanged(nameof(DialogTitle));
                NotifyOfPropertyChange(() => DialogTitle);
            }
        }

        public override bool ShowMainMenuBySwipe => IsTablet;

        #endregion

        #region Methods

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Parameter must be set before activation, since it is read here without a null check.
            ShowCreateButton = Parameter.ShowCreateButton;
            DialogTitle = Parameter.Title;

            _navParamsService.IsInSearchPickerView = true;

            return base.OnActivateAsync(cancellationToken);
        } 
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // navigating was finished so we are disable this Setting
            _navParamsService.IsInSearchPickerView = false;

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public async void SelectAsync(PickerItem item)
        {
            // A null item is ignored and the page stays open.
            if (item == null) return;
            // The publish is awaited before going back, so subscribers get the item first.
            await _eventAggregator.PublishOnUIThreadAsync(new ItemSelectedFromPickerMessage(item));

            await _navigationService.GoBackAsync(true);
        }

        public async void CancelAsync()
        {
            await _navigationService.GoBackAsync(true);
        }


        public void HeaderCreateAction()
        {
            // After a successful add, AddProjectViewModel removes this page and
            // AddClientProjectViewModel from the stack, so its back step lands beneath the picker.
            _navigationService.For<AddClientProjectViewModel>().Navigate(true);
        }

        #endregion
    }
}
