/*
 * A bindable row for one person on the all-tab view. It holds first and last name, a total time
 * with a separate text label, and a list of event lists. Each setter returns early on an equal
 * value and otherwise raises PropertyChanged for its own name only, so no property here depends on
 * another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TimeTracker.Models.Schedule
{
    public class AllTabItemModel : INotifyPropertyChanged
    {
        private string _firstName;
        private string _lastName;
        private TimeSpan _totalTime;
        private string _totalTimeLabel;
        private List<AllTabEventsList> _events;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FirstName
        {
            get => _firstName;
            set
            {
                // The ordinal comparison means a change in letter case alone still counts as a
                // change and raises the notice.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                    return;

                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }
        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                    return;

                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }
        public TimeSpan TotalTime
        {
            get => _totalTime;
            set
            {
                if (TimeSpan.Equals(_totalTime, value))
                    return;

                _totalTime = value;
                OnPropertyChanged(nameof(TotalTime));
            }
        }
        /// <summary>
        /// This label is independent of TotalTime. Setting TotalTime does not refresh this text, so
        /// whoever sets one has to set the other to keep them matching.
        /// </summary>
        public string TotalTimeLabel
        {
            get => _totalTimeLabel;
            set
            {
                if (string.Equals(_totalTimeLabel, value, StringComparison.Ordinal))
                    return;

                _totalTimeLabel = value;
                OnPropertyChanged(nameof(TotalTimeLabel));
            }
        }
        public List<AllTabEventsList> Events
        {
            get => _events;
            set
            {
                // This compares list references, not contents. Reassigning the same list after
                // editing its items raises no notice. A new list with equal items does raise one.
                if (Equals(Events, value))
                    return;

                _events = value;
                OnPropertyChanged(nameof(Events));
            }
        }

        public AllTabItemModel()
        { }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
