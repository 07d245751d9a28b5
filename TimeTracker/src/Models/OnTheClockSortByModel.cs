using System.ComponentModel;
using Xamarin.Forms;

namespace TimeTracker.Models
{
    /// <summary>One choice of the on-the-clock lists' sort panel; the chosen one is highlighted.</summary>
    public class OnTheClockSortByModel : INotifyPropertyChanged
    {
        private bool _isChoosed;

        public event PropertyChangedEventHandler PropertyChanged;

        public OnTheClockSortBy Type { get; set; }
        public string Name { get; set; }

        public bool IsChoosed
        {
            get => _isChoosed;
            set
            {
                _isChoosed = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChoosed)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackgroundColor)));
            }
        }

        /// <summary>The same choice under the name the sort panel's check and radio icons bind.</summary>
        public bool IsSelected { get => IsChoosed; set => IsChoosed = value; }

        public Color BackgroundColor => IsChoosed ? Color.LightGray : Color.White;
    }
}
