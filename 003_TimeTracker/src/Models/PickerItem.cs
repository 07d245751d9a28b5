using Caliburn.Micro;
using Newtonsoft.Json;
using SQLite;

namespace TimeTracker.Models
{
    /// <summary>Something a search picker lists: shown by Name, marked while selected.</summary>
    public abstract class PickerItem : PropertyChangedBase
    {
        private bool _isSelected;

        [JsonIgnore, Ignore]
        public abstract string Name { get; }

        [JsonIgnore, Ignore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange();
            }
        }
    }
}
