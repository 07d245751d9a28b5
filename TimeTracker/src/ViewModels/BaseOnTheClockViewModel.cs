/*
 * Shared base for the on-the-clock list pages. It keeps the filter state, the sort choice, the
 * order direction and the chosen employee, and turns each change into a call to the derived page's
 * LoadDataAsync. Commands built in the constructor route taps to OrderAsync, ChooseSortByItem,
 * VisibilitySortByItems and the abstract GoToSearch and ShowMapForAllAsync. CurrentState holds
 * STATE_ALL, a state given to StateCommand, or STATE_UNKNOW after a search or picker selection;
 * the indexer and the All-button colors read it. Activation reports the menu page and reloads,
 * except once on the return from a map opened through GoToMap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Res;
using isCaliburn = Caliburn.Micro.Xamarin.Forms;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    public abstract class BaseOnTheClockViewModel : BaseViewModel, IHandle<ItemSelectedFromPickerMessage>
    {
        #region Properties

        protected readonly Color DeselectedTopButtonBackground = Color.FromHex("#dddddd");
        protected readonly Color SelectedTopButtonBackground = Color.FromHex("#737373");
        /// <summary>
        /// Set by GoToMap and read once by OnActivateAsync, so the return from the map keeps the
        /// current list instead of fetching it again.
        /// </summary>
        private bool _wentToMapViewModel;

        private ICommand _allButtonCommand;
        public ICommand AllButtonCommand
        {
            get => _allButtonCommand;
            set
            {
                _allButtonCommand = value;
                this.OnPropertyChanged(nameof(AllButtonCommand));
            }
        }

        private ICommand _orderCommand;
        public ICommand OrderCommand
        {
            get => _orderCommand;
            set
            {
                _orderCommand = value;
                this.OnPropertyChanged(nameof(OrderCommand));
            }
        }

        private ICommand _chooseSortByItemCommand;
        public ICommand ChooseSortByItemCommand
        {
            get => _chooseSortByItemCommand;
            set
            {
                _chooseSortByItemCommand = value;
                this.OnPropertyChanged(nameof(ChooseSortByItemCommand));
            }
        }

        private ICommand _visibilitySortByItemsCommand;
        public ICommand VisibilitySortByItemsCommand
        {
            get => _visibilitySortByItemsCommand;
            set
            {
                _visibilitySortByItemsCommand = value;
                this.OnPropertyChanged(nameof(VisibilitySortByItemsCommand));
            }
        }

        private ICommand _searchButtonCommand;
        public ICommand SearchButtonCommand
        {
            get => _searchButtonCommand;
            set
            {
                _searchButtonCommand = value;
                this.OnPropertyChanged(nameof(SearchButtonCommand));
            }
        }

        private ICommand _showMapForAllCommand;
        public ICommand ShowMapForAllCommand
        {
            get => _showMapForAllCommand;
            set
            {
                _showMapForAllCommand = value;
                this.OnPropertyChanged(nameof(ShowMapForAllCommand));
            }
        }

        /// <summary>
        /// Dark background with white text while the current state is STATE_ALL, light with black
        /// otherwise; CurrentState's setter raises both.
        /// </summary>
        public Color AllButtonBackgroundColor => this[STATE_ALL] ? SelectedTopButtonBackground : DeselectedTopButtonBackground;

        public Color AllButtonTextColor => this[STATE_ALL] ? Color.White : Color.Black;

        /// <summary>
        /// HasItems is true when EmptyMessage is null or empty, and EmptyMessage's setter raises
        /// HasItems; OpenMapLabel and IsMapButtonVisible are paired the same way.
        /// </summary>
        public bool HasItems => string.IsNullOrEmpty(EmptyMessage);

        public string OrderLabel => IsOrderAscending ? "Ascending" : "Descending";

        public bool IsMapButtonVisible => !string.IsNullOrEmpty(OpenMapLabel);

        private bool _showSortItems;
        public bool ShowSortItems
        {
            get => _showSortItems;
            set
            {
                _showSortItems = value;
                this.OnPropertyChanged(nameof(ShowSortItems));
            }
        }
        private bool _isOrderAscending;
        public bool IsOrderAscending
        {
            get => _isOrderAscending;
            set
            {
                // The setter also raises OrderLabel, which turns this flag into Ascending or
                // Descending.
                _isOrderAscending = value;
                this.OnPropertyChanged(nameof(OrderLabel));
                this.OnPropertyChanged(nameof(IsOrderAscending));
            }
        }

        private string _currentSortByLabel;
        public string CurrentSortByLabel
        {
            get => _currentSortByLabel;
            set
            {
                _currentSortByLabel = value;
                this.OnPropertyChanged(nameof(CurrentSortByLabel));
            }
        }

        private string _emptyMessage;
        public string EmptyMessage
        {
            get => _emptyMessage;
            set
            {
                _emptyMessage = value;
                this.OnPropertyChanged(nameof(HasItems));
                this.OnPropertyChanged(nameof(EmptyMessage));
            }
        }

        private string _openMapLabel;
        public string OpenMapLabel
        {
            get => _openMapLabel;
            set
            {
                _openMapLabel = value;
                this.OnPropertyChanged(nameof(IsMapButtonVisible));
                this.OnPropertyChanged(nameof(OpenMapLabel));
            }
        }

        private List<OnTheClockSortByModel> _sortItems;
        public List<OnTheClockSortByModel> SortItems
        {
            get => _sortItems;
            set
            {
                _sortItems = value;
                this.OnPropertyChanged(nameof(SortItems));
            }
        }

        /// <summary>
        /// STATE_UNKNOW matches no filter button, so after a search or picker selection the All
        /// button shows as deselected.
        /// </summary>
        public const string STATE_UNKNOW = "STATE_UNKNOW";
        public const string STATE_ALL = "STATE_ALL";
        private string _currentState;
        public virtual string CurrentState
        {
            get => _currentState;
            set
            {
                _currentState = value;
                this.OnPropertyChanged(nameof(AllButtonBackgroundColor));
                this.OnPropertyChanged(nameof(AllButtonTextColor));
                this.OnPropertyChanged(nameof(CurrentState));
                // Raised under Item, the default name of a C# indexer, so bindings to this[...]
                // read their state again.
                this.NotifyOfPropertyChange("Item");
            }
        }

        public bool this[string state]
        {
            get
            {
                // True when the given string contains CurrentState: with CurrentState STATE_ALL,
                // this[STATE_ALL] is true; with STATE_UNKNOW, "STATE_ALL".Contains("STATE_UNKNOW")
                // is false.
                return state.Contains(CurrentState);
            }
        }

        #endregion

        protected BaseOnTheClockViewModel()
        {
            // Pages start out showing all states.
            CurrentState = STATE_ALL;

            OrderCommand = new Command(async () =>
            {
                await OrderAsync();
            });

            ChooseSortByItemCommand = new Command<OnTheClockSortByModel>(
                async item =>
                {
                    await ChooseSortByItem(item);
                });

            VisibilitySortByItemsCommand = new Command(
                () =>
                {
                    VisibilitySortByItems();
                });

            // The commands only wrap methods; GoToSearch and ShowMapForAllAsync are supplied by
            // the derived page.
            SearchButtonCommand = new Command(GoToSearch);

            ShowMapForAllCommand = new Command(ShowMapForAllAsync);
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            // OnTheClockTimersViewModel reports ActiveClockTimers; every other derived page
            // reports ActiveTimeEntries.
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(this is OnTheClockTimersViewModel ? NavigationMenuPage.ActiveClockTimers : NavigationMenuPage.ActiveTimeEntries));

            // Skipped once after GoToMap; the flag is then cleared in every case, so the next
            // activation reloads.
            if(!_wentToMapViewModel)
            {
                await LoadDataAsync();
            }
            _wentToMapViewModel = false;
            
        }

        protected abstract Task LoadDataAsync();
        protected abstract void GoToSearch();

        /// <summary>The employee the list is narrowed to by the search (0: everyone).</summary>
        protected int _employeeId;

        /// <summary>A filter button: the state chosen, all employees again, the list reloaded.</summary>
        protected ICommand StateCommand(string state) => new Command(async () =>
        {
            CurrentState = state;
            _employeeId = 0;
            await LoadDataAsync();
        });

        /// <summary>Search: one employee of the firm, chosen from a list, with every state.</summary>
        protected async Task SearchEmployeeAsync()
        {
            var employees = _dataService.GetActiveEmployees();
            var name = await Acr.UserDialogs.UserDialogs.Instance.ActionSheetAsync("Employee", "Cancel", null, null, employees.Select(e => e.FullName).ToArray());
            // The sheet shows each employee's FullName and the answer is matched back by name.
            // Cancel, or a text that no employee has, returns without reloading. With two equal
            // names the first employee wins.
            var employee = employees.FirstOrDefault(e => e.FullName == name);
            if (employee == null)
                return;
            _employeeId = employee.EmployeeId;
            // STATE_UNKNOW also leaves the All button deselected.
            CurrentState = STATE_UNKNOW;
            await LoadDataAsync();
        }
        protected abstract void ShowMapForAllAsync();

        protected void GoToMap(System.Collections.Generic.List<GeoLocationEvent> geoLocationEvents)
        {
            // Set before navigating, so the activation on return skips LoadDataAsync.
            _wentToMapViewModel = true;

            _navParamsService.GeoLocations = geoLocationEvents;
            _navigationService.For<MapViewModel>().Navigate(true);
        }

        protected void VisibilitySortByItems(bool? isVisible = null)
        {
            // A value forces the sort list shown or hidden; null toggles it, as the header command
            // does.
            if (isVisible.HasValue)
            {
                ShowSortItems = isVisible.Value;
            }
            else
            {
                ShowSortItems = !ShowSortItems;
            }
        }

        protected async Task ChooseSortByItem(OnTheClockSortByModel item)
        {
            // The sort list closes first, even when the same type is picked again; that case
            // returns without reloading.
            VisibilitySortByItems(false);

            if (SortItems.FirstOrDefault(x => x.IsChoosed).Type == item.Type)
            {
                return;
            }

            // Every item with the picked Type is marked chosen and the rest cleared, so the label
            // and the next load see the new choice.
            foreach (var sortItem in SortItems)
            {
                sortItem.IsChoosed = sortItem.Type == item.Type;
            }

            SetCurrentSortByLabel();

            await LoadDataAsync();
        }

        protected void SetCurrentSortByLabel()
        {
            // Uses the first item marked chosen, which after ChooseSortByItem is the picked type.
            CurrentSortByLabel = SortItems.FirstOrDefault(x => x.IsChoosed).Name;
        }

        protected async Task OrderAsync()
        {
            // Each call flips the direction, e.g. Ascending to Descending, then closes the sort
            // list and reloads.
            IsOrderAscending = !IsOrderAscending;

            VisibilitySortByItems(false);

            await LoadDataAsync();
        }
        protected bool CheckGeolocationSetting(string geolocationSetting)
        {
            // A setting of "N" shows a popup explaining how to turn geolocation on, and the false
            // result stops the map from opening.
            if(geolocationSetting == "N")
            {
                ShowMessagePopupAsync("This employee has Geolocation turned off." + System.Environment.NewLine + 
                    System.Environment.NewLine + "In order to see their entries on a map, go to Geolocation Settings on the web app and turn their Geolocation Status to “REQUIRED.”");
                return false;
            }
            return true;
        }

        protected bool CheckGeolocationsAny(List<GeoLocationEvent> geoLocationEvents, bool isForAll = false)
        {
            // A null or empty list shows a popup and returns false; isForAll picks "these entries"
            // over "this entry" in the text.
            if (geoLocationEvents == null || geoLocationEvents.Count < 1)
            {
                ShowMessagePopupAsync("There is no location data available for " + (isForAll ? "these entries" : "this entry" )+ ".");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Any picker selection, whatever its item, switches to STATE_UNKNOW and reloads; derived
        /// pages may override this.
        /// </summary>
        public virtual async Task HandleAsync(ItemSelectedFromPickerMessage message, CancellationToken cancellationToken)
        {
            CurrentState = STATE_UNKNOW;
            await LoadDataAsync();
        }
    }
}
