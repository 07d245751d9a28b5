using System.ComponentModel;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace TimeTracker.API
{
    /// <summary>Something a search picker lists: shown by Name, marked while selected.</summary>
    public abstract class PickerItem : INotifyPropertyChanged
    {
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        [JsonIgnore, Ignore]
        public abstract string Name { get; }

        /// <summary>The pickers that show items as text (BorderlessPickerControl) show the Name.</summary>
        public override string ToString() => Name;

        [JsonIgnore, Ignore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedFontAttributes)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedColor)));
            }
        }

        /// <summary>The selected item of a picker's list stands out in bold and orange.</summary>
        [JsonIgnore, Ignore]
        public FontAttributes SelectedFontAttributes => IsSelected ? FontAttributes.Bold : FontAttributes.None;

        [JsonIgnore, Ignore]
        public Color SelectedColor => IsSelected ? Theme.COLOR_BUTTON_ORANGE : Theme.COLOR_TEXT_BLACK;
    }
}
