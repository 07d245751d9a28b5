// Stand-in for Xamarin.Plugin.Calendar: the Calendar control (a month of day views, owner of the
// app's DayView copy's properties) and the DayModel a day cell is bound to, whose colours follow its state.
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Xamarin.Plugin.Calendar.Controls
{
    /// <summary>A month of days: each item of Days (a DayModel) shown by DayTemplate, seven to a row.</summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty DaysProperty =
            BindableProperty.Create(nameof(Days), typeof(IEnumerable), typeof(Calendar), null, propertyChanged: (b, o, n) => ((Calendar)b).Layout());

        public static readonly BindableProperty DayTemplateProperty =
            BindableProperty.Create(nameof(DayTemplate), typeof(DataTemplate), typeof(Calendar), null, propertyChanged: (b, o, n) => ((Calendar)b).Layout());

        public IEnumerable Days
        {
            get => (IEnumerable)GetValue(DaysProperty);
            set => SetValue(DaysProperty, value);
        }

        public DataTemplate DayTemplate
        {
            get => (DataTemplate)GetValue(DayTemplateProperty);
            set => SetValue(DayTemplateProperty, value);
        }

        private void Layout()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            int i = 0;
            if (Days != null && DayTemplate != null)
                foreach (var day in Days)
                {
                    var view = (View)DayTemplate.CreateContent();
                    view.BindingContext = day;
                    grid.Children.Add(view, i % 7, i / 7);
                    i++;
                }
            Content = grid;
        }
    }
}

namespace Xamarin.Plugin.Calendar.Models
{
    public class DayModel : INotifyPropertyChanged
    {
        private DateTime date;
        private bool isSelected;
        private bool isThisMonth = true;
        private IEnumerable events;
        private IEnumerable monthTabEvents;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Date { get => date; set => Set(ref date, value); }
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        public bool IsThisMonth { get => isThisMonth; set => Set(ref isThisMonth, value); }

        /// <summary>Event dots under the day number (items with a Color).</summary>
        public IEnumerable Events { get => events; set => Set(ref events, value); }

        /// <summary>Shift tags shown in month-schedule mode.</summary>
        public IEnumerable MonthTabEvents { get => monthTabEvents; set => Set(ref monthTabEvents, value); }

        public Color SelectedBackgroundColor { get; set; } = Color.FromHex("#2196F3");
        public Color SelectedTextColor { get; set; } = Color.White;
        public Color DeselectedTextColor { get; set; } = Color.Black;
        public Color OtherMonthTextColor { get; set; } = Color.Silver;
        public Color TodayOutlineColor { get; set; } = Color.FromHex("#FF4081");

        public Color BackgroundColor => IsSelected ? SelectedBackgroundColor : Color.Transparent;

        public Color TextColor => IsSelected ? SelectedTextColor : IsThisMonth ? DeselectedTextColor : OtherMonthTextColor;

        public Color OutlineColor => Date.Date == DateTime.Today && !IsSelected ? TodayOutlineColor : Color.Transparent;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(name);
            OnPropertyChanged(nameof(BackgroundColor));
            OnPropertyChanged(nameof(TextColor));
            OnPropertyChanged(nameof(OutlineColor));
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
