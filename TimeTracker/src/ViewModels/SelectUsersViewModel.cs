/*
 * Lets the user tick active employees in a searchable, sortable checkbox list, then asks the API
 * which Time Off Codes those employees share before opening the time-off detail page. The
 * constructor loads employees from _dataService, restores ticks from the ids held in
 * _navParamsService, and wires tap commands. Those commands copy each employee's IsSelected flag
 * into _selectedEmployees through UpdateSelectedEmployeesList. GoNextAsync sends the selected ids
 * to the API, and when codes come back it stores ids and codes in _navParamsService for the next
 * page. Both activation and GoBack clear every tick, so ticks restored in the constructor are
 * cleared once the page activates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.API.Responses;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Models.TimeOff;
using Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    public class SelectUsersViewModel : BaseViewModel
    {
        private ICommand _selectAllCheckboxTapCommand;
        private ICommand _singleCheckboxTapCommand;
        private ICommand _orderEmployeesTapCommand;
        private bool _isEditingMode;
        private string _searchTerm;
        private List<Employee> _employees;
        private bool _isSelectAllChecked;
        private bool _hasCheckedEmployees;
        /// <summary>
        /// This starts true because PrepareEmployees sorts the list ascending by FullName.
        /// </summary>
        private bool _isEmployeesOrderAscending = true;

        public ICommand SelectAllCheckboxTapCommand
        {
            get => _selectAllCheckboxTapCommand;
            set
            {
                _selectAllCheckboxTapCommand = value;
                OnPropertyChanged(nameof(SelectAllCheckboxTapCommand));
            }
        }

        public ICommand SingleCheckboxTapCommand
        {
            get => _singleCheckboxTapCommand;
            set
            {
                _singleCheckboxTapCommand = value;
                OnPropertyChanged(nameof(SingleCheckboxTapCommand));
            }
        }

        public ICommand OrderEmployeesTapCommand
        {
            get => _orderEmployeesTapCommand;
            set
            {
                _orderEmployeesTapCommand = value;
                OnPropertyChanged(nameof(OrderEmployeesTapCommand));
            }
        }

        public bool IsEditingMode
        {
            get => _isEditingMode;
            set
            {
                _isEditingMode = value;
                OnPropertyChanged(nameof(IsEditingMode));
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                OnPropertyChanged(nameof(Employees));
                OnPropertyChanged(nameof(SearchTerm));
                NotifyOfPropertyChange(() => SearchTerm);
                NotifyOfPropertyChange(() => Employees);
            }
        }

        public List<Employee> Employees
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SearchTerm))
                    return _employees;

                // The filtered copy holds the same Employee objects as _employees, so ticking a
                // row in it changes the master list too.
                return _employees.Where(x => x.FullName.ToLower().Contains(SearchTerm.ToLower())).ToList();
            }

            set
            {
                _employees = value;
                NotifyOfPropertyChange(() => Employees);
                OnPropertyChanged(nameof(Employees));
            }
        }

        public bool IsSelectAllChecked
        {
            get => _isSelectAllChecked;
            set
            {
                _isSelectAllChecked = value;
                OnPropertyChanged(nameof(IsSelectAllChecked));
            }
        }

        public bool HasCheckedEmployees
        {
            get => _hasCheckedEmployees;
            set
            {
                _hasCheckedEmployees = value;
                OnPropertyChanged(nameof(HasCheckedEmployees));
            }
        }

        public bool IsEmployeesOrderAscending
        {
            get => _isEmployeesOrderAscending;
            set
            {
                _isEmployeesOrderAscending = value;
                OnPropertyChanged(nameof(IsEmployeesOrderAscending));
            }
        }

        /// <summary>
        /// Holds the ticked employees, kept in step with each employee's IsSelected flag.
        /// GoNextAsync reads this set, not the visible rows.
        /// </summary>
        private readonly List<Employee> _selectedEmployees = new List<Employee>();


        public SelectUsersViewModel()
        {
            PrepareEmployees();

            // The command reads IsSelectAllChecked as the checkbox's new state. It applies that
            // state only to Employees, which during a search holds just the matching rows, so
            // hidden rows keep their flags.
            SelectAllCheckboxTapCommand = new Command<CheckedArgs>(args =>
            {
                if (Employees != null)
                {
                    Employees.Apply(x => x.IsSelected = IsSelectAllChecked);
                }

                // UpdateSelectedEmployeesList walks _employees, not the filtered view, so ticks
                // hidden by a search stay in the set.
                UpdateSelectedEmployeesList();

                HasCheckedEmployees = _selectedEmployees.Any();
            });

            SingleCheckboxTapCommand = new Command<CheckedArgs>(args =>
            {
                // Select-all shows as checked only when every visible row is ticked. With no
                // visible rows, Any returns false, so it becomes true.
                IsSelectAllChecked = !Employees.Any(x => !x.IsSelected);

                UpdateSelectedEmployeesList();

                HasCheckedEmployees = _selectedEmployees.Any();
            });

            OrderEmployeesTapCommand = new Command(OrderEmployees);
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            ClearSelectedEmployees();

            return base.OnActivateAsync(cancellationToken);
        }

        public override void GoBack()
        {
            ClearSelectedEmployees();
            // Dropping the stored ids means the next PrepareEmployees restores no ticks.
            _navParamsService.SelectedEmployeesId = null;
            base.GoBack();
        }

        public async void GoNextAsync()
        {
            // Returns at once while IsBusy is true. Every return path below calls HideBusy.
            if (IsBusy)
                return;

            ShowBusy("tempdata");

            var selectedEmployeesId = _selectedEmployees.Select(x => x.EmployeeId).ToList();
            var response = await _apiClient.GetTimeOffCodesAsync(selectedEmployeesId, true);

            if (!response.Success)
            {
                ShowMessagePopupAsync(response.MessageError, null);
                HideBusy();
                return;
            }

            var codes = response.TimeOffCodes;

            // A null list and an empty list get different messages. Only the empty case explains
            // that the selected employees need a non-accruing code in common.
            if (codes == null)
            {
                ShowMessagePopupAsync("No any Time Off Codes", null);

                HideBusy();
                return;
            }

            if (codes.Count == 0)
            {
                HideBusy();
                ShowMessagePopupAsync(
                    "There are no Time Off Codes available for the combination of employees you have selected." + Environment.NewLine + Environment.NewLine +
                    "To create time off entries for multiple employees, the selected employees must have 1 or more non-accruing Time Off Code in common.",
                    "Close"); 
                return;
            }

            // The ids are a separate list built from _selectedEmployees, so ClearSelectedEmployees
            // below does not empty what is stored here.
            _navParamsService.SelectedEmployeesId = selectedEmployeesId;
            _navParamsService.TimeOffCodes = codes;
            ClearSelectedEmployees();
            HideBusy();
            _navigationService.For<TimeOffDetailViewModel>().Navigate(true);
            // In editing mode, the two pages beneath the newly pushed detail page are removed.
            // This happens only when the navigation service is a TimeTrackerNavigationPageAdapter.
            if (IsEditingMode)
            {
                if (_navigationService is TimeTrackerNavigationPageAdapter adapter)
                {
                    adapter.RemovePrevPage();
                    adapter.RemovePrevPage();
                }
            }
        }

        private void PrepareEmployees()
        {
            var items = new List<Employee>();
            // If this returns null, Employees stays null. The select-all command and both helper
            // methods check for that.
            var employees = _dataService.GetActiveEmployees();

            if (employees != null)
            {
                items.AddRange(employees.OrderBy(x => x.FullName));

                Employees = items;

                if (_navParamsService.SelectedEmployeesId != null)
                {
                    // Ticks are restored from the ids left in _navParamsService, and the selected
                    // set is then rebuilt from those flags.
                    Employees.ForEach(e => e.IsSelected = _navParamsService.SelectedEmployeesId.Contains(e.EmployeeId));

                    UpdateSelectedEmployeesList();
                }

                // The rows alternate white and light grey, starting with white. The colour is
                // stored on each Employee once, in the initial ascending order, and OrderEmployees
                // does not reassign it.
                var isOdd = true;

                foreach (var item in Employees)
                {
                    item.RowBackgroundColor = isOdd ? Xamarin.Forms.Color.White : Xamarin.Forms.Color.FromHex("#F5F5F6");
                    isOdd = !isOdd;
                }
            }
        }

        private void OrderEmployees()
        {
            // A true flag means the list is currently ascending, so this tap flips it to
            // descending, and the next tap flips it back.
            if (IsEmployeesOrderAscending)
            {
                // Sorts the full employee list; an active search still filters the sorted rows.
                Employees = _employees.OrderByDescending(e => e.FullName).ToList();
                IsEmployeesOrderAscending = false;
                return;
            }

            Employees = _employees.OrderBy(e => e.FullName).ToList();
            IsEmployeesOrderAscending = true;
        }

        private void UpdateSelectedEmployeesList()
        {
            if (_employees == null)
            {
                return;
            }

            foreach (var model in _employees)
            {
                // Newly ticked employees are added, with Contains preventing duplicates. Unticked
                // ones are removed, and Remove does nothing for an employee not in the set.
                if (model.IsSelected && !_selectedEmployees.Contains(model))
                {
                    _selectedEmployees.Add(model);
                }
                else if (!model.IsSelected)
                {
                    _selectedEmployees.Remove(model);
                }
            }
        }

        private void ClearSelectedEmployees()
        {
            if (_employees == null)
            {
                return;
            }

            // Caliburn's Apply runs the action on every employee, including rows hidden by a
            // search.
            _employees.Apply(x => x.IsSelected = false);
            _selectedEmployees.Clear();
            IsSelectAllChecked = false;
            HasCheckedEmployees = false;
        }
    }
}
