/*
 * A list of schedule entries that can also notify a bound view about two values: the date it
 * represents and a count of further entries. The count drives a show-more flag. Adding or removing
 * entries raises no notices; only these properties do.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TimeTracker.Models.Schedule
{
    public class AllTabEventsList : List<ScheduleModel>, INotifyPropertyChanged
    {
        private int _monthTabEventsMoreCount;
        private DateTime _date;

        public event PropertyChangedEventHandler PropertyChanged;

        public int MonthTabEventsMoreCount
        {
            get => _monthTabEventsMoreCount;
            set
            {
                if (_monthTabEventsMoreCount == value)
                    return;

                _monthTabEventsMoreCount = value;
                // MonthTabEventsShowMoreCount has no setter and changes only with this count, so
                // its notice is raised here. For example, going from 0 to 3 flips it from false to
                // true.
                OnPropertyChanged(nameof(MonthTabEventsShowMoreCount));
                OnPropertyChanged(nameof(MonthTabEventsMoreCount));
            }
        }
        public DateTime Date
        {
            get => _date;
            set
            {
                if (DateTime.Equals(_date, value))
                    return;

                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        public bool MonthTabEventsShowMoreCount => MonthTabEventsMoreCount > 0;

        public AllTabEventsList()
        { }

        /// <summary>
        /// Fills the list with the given entries through the List&lt;T&gt; constructor.
        /// </summary>
        public AllTabEventsList(IEnumerable<ScheduleModel> list) : base(list)
        { }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
