/*
 * One day cell in a calendar strip. It stores only a date and derives the rest on each read: the
 * day number, the upper-cased weekday abbreviation and its first letter, and a background and text
 * color that mark the current day. Because none of the derived values are stored, setting Date
 * raises a notice for each of them before raising one for Date itself.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using TimeTracker.Helpers;
using Xamarin.Forms;

namespace TimeTracker.Models.Schedule
{
    public class CalendarDayModel : INotifyPropertyChanged
    {
        private DateTime _date;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Date
        {
            get => _date;
            set
            {
                if (DateTime.Equals(_date, value))
                    return;

                _date = value;
                OnPropertyChanged(nameof(Day));
                OnPropertyChanged(nameof(NameOfDay));
                OnPropertyChanged(nameof(NameOfDayFirstLetter));
                OnPropertyChanged(nameof(BackgroundColor));
                OnPropertyChanged(nameof(TextColor));
                OnPropertyChanged(nameof(Date));
            }
        }
        public int Day => Date.Day;
        /// <summary>
        /// The "ddd" format follows the current culture, so the text depends on the device
        /// language. A Monday gives "MON" under an English culture.
        /// </summary>
        public string NameOfDay => Date.ToString("ddd").ToUpper();
        public string NameOfDayFirstLetter => Date.ToString("ddd").FirstOrDefault().ToString().ToUpper();
        /// <summary>
        /// Today is read from DateTimeHelper.GetNowDateTime(true) on every access and is not
        /// watched. If the clock passes midnight while Date stays the same, no notice is raised and
        /// the highlight stays put until something rebinds.
        /// </summary>
        public Color BackgroundColor => (Date.Date == DateTimeHelper.GetNowDateTime(true).Date) ? Color.FromHex("#3A99FC") : Color.Transparent;
        public Color TextColor => (Date.Date == DateTimeHelper.GetNowDateTime(true).Date) ? Color.White : Color.FromHex("#444444");

        public CalendarDayModel()
        { }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
