/*
 * Shows one scheduled shift that was handed over through _navParamsService. The constructor takes
 * the shift, clears the shared slot, and derives display fields: whether a client or project name
 * exists, a duration label, and the employee's full name looked up by id.
 */
using System;
using TimeTracker.Models;

namespace TimeTracker.ViewModels
{
    public class ShiftInfoViewModel : BaseViewModel
    {
        private ScheduleModel _selectedShift;
        private bool _hasClientProject;
        private string _durationLabel;
        private string _employeeName;

        public ScheduleModel SelectedShift
        {
            get => _selectedShift;
            set
            {
                _selectedShift = value;
                OnPropertyChanged(nameof(SelectedShift));
            }
        }

        public bool HasClientProject
        {
            get => _hasClientProject;
            set
            {
                _hasClientProject = value;
                OnPropertyChanged(nameof(HasClientProject));
            }
        }

        public string DurationLabel
        {
            get => _durationLabel;
            set
            {
                _durationLabel = value;
                OnPropertyChanged(nameof(DurationLabel));
            }
        }

        public string EmployeeName
        {
            get => _employeeName;
            set
            {
                _employeeName = value;
                OnPropertyChanged(nameof(EmployeeName));
            }
        }
        
        public ShiftInfoViewModel()
        {
            SelectedShift = _navParamsService.SelectedShift;
            // The shared slot is consumed here, so a shift must be set again before each new
            // instance. Otherwise SelectedShift is null and the next line throws.
            _navParamsService.SelectedShift = null;
            HasClientProject = !string.IsNullOrEmpty(SelectedShift.ClientProjectName);
            // A shift longer than a day shows only its duration label. Otherwise the start date
            // (weekday, month name, two-digit day, year) comes first, followed by a new line and
            // the label.
            DurationLabel = SelectedShift.IsDurationMoreThanDay ? SelectedShift.DurationLabel : SelectedShift.ShiftFrom.ToString("dddd, MMMM dd, yyyy") + Environment.NewLine + SelectedShift.DurationLabel;

            // If the lookup returns null, EmployeeName is null instead of throwing.
            EmployeeName = _dataService.GetEmployeeById(SelectedShift.EmployeeId)?.FullName;
        }
    }
}
