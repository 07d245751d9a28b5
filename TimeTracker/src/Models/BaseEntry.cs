using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace TimeTracker.Models
{
    /// <summary>
    /// What the entry lists show of any kind of entry (time, break, time off): each kind says how
    /// its own fields fill these.
    /// </summary>
    public abstract class BaseEntry : INotifyPropertyChanged
    {
        protected EntryInfoBox _infoBox;
        private int _employeeId;
        private bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public int EmployeeId
        {
            get => _employeeId;
            set
            {
                if (_employeeId == value) return;
                _employeeId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Ticked in an entries list, for the list's batch actions.</summary>
        [JsonIgnore, Ignore]
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked == value) return;
                _isChecked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The employee's name, shown in the team's lists (filled from the employees when listed).</summary>
        [JsonIgnore, Ignore] public string EmployeeName { get; set; }
        [JsonIgnore, Ignore] public bool HasAttachedSubTitle => !string.IsNullOrEmpty(SubTitle);
        [JsonIgnore, Ignore] public bool ShowStatusPicker => Settings.FirmModel?.FirmResponse?.IsTimeEntryApprovalProcess == true;

        public virtual int TotalHour { get; set; }
        public virtual int TotalMinute { get; set; }

        [JsonIgnore, Ignore] public abstract DateTime Date { get; }
        public virtual bool IsOffline { get; set; }
        [JsonIgnore, Ignore] public abstract string EntryTime { get; }
        [JsonIgnore, Ignore] public abstract string EntryDuration { get; }
        [JsonIgnore, Ignore] public abstract Color StatusColor { get; }
        [JsonIgnore, Ignore] public abstract int EntryId { get; }
        public virtual bool IsLocked { get; set; }
        [JsonIgnore, Ignore] public abstract string Title { get; }
        [JsonIgnore, Ignore] public abstract string SubTitle { get; }
        [JsonIgnore, Ignore] public abstract EntryInfoBox InfoBox { get; }
        [JsonIgnore, Ignore] public abstract DateTime? StartDateTime { get; }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>The coloured tag an entry row shows beside its title.</summary>
    public class EntryInfoBox
    {
        public string InfoBoxText { get; set; }
        public bool ShowInfoBox { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
    }
}
