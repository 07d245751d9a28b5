/*
 * A time-off entry that maps both to a local SQLite table keyed by TimeOffId and to JSON, where
 * the hours and minutes travel as "Hours" and "Minutes". Each setter returns early on an equal
 * value and otherwise raises PropertyChanged for itself. It also raises the notice for any
 * computed property that reads the changed value, so bound views refresh Date, EntryTime,
 * StatusColor, ShowCheckBox, InfoBox and EntryId without those being stored. Most display members
 * carry Ignore and JsonIgnore, keeping them out of both the table and the payload. The base-class
 * overrides present the entry in a shared entry list with a tag built from the time-off code name
 * and paid flag.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using SQLite;
using TimeTracker.Helpers;
using Xamarin.Forms;

namespace TimeTracker.Models.TimeOff
{
    public class TimeOffEntry : BaseEntry
    {
        private int _timeOffId;
        private int _referenceId;
        private long _timeOffDateEpoc;
        private int _timeOffCodeId;
        private string _note;
        private bool _isPaid;
        private EntryStatus _timeOffStatusId;
        private string _rejectDescription;
        private DateTime _createdOn;
        private DateTime _updateddOn;
        private string _userId;
        private int _totalHour;
        private int _totalMinute;
        private string _hoursTimeOff;
        private bool _hasChanges;
        private string _payrollSource;
        private string _payrollId;
        private string _aDPPayrollId;
        private string _gustPayrollId;
        private int _actionBy;
        private string _timeOffCodeName;

        /// <summary>
        /// TimeOffId is the table key and is also what EntryId returns. That is why its setter
        /// raises the EntryId notice as well.
        /// </summary>
        [PrimaryKey]
        public int TimeOffId
        {
            get => _timeOffId;
            set
            {
                if(_timeOffId == value) return;
                _timeOffId = value;
                OnPropertyChanged(nameof(EntryId));
                OnPropertyChanged();
            }
        }
        public int ReferenceId
        {
            get => _referenceId;
            set
            {
                if(_referenceId == value) return;
                _referenceId = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// This is the epoch timestamp that Date converts with
        /// DateTimeHelper.UnixTimeStampToDateTime. Date and FormattedDateMDY are recomputed from it
        /// on each read, hence the extra notices.
        /// </summary>
        public long TimeOffDateEpoc
        {
            get => _timeOffDateEpoc;
            set
            {
                if(_timeOffDateEpoc == value) return;
                _timeOffDateEpoc = value;
                OnPropertyChanged(nameof(Date));
                OnPropertyChanged(nameof(FormattedDateMDY));
                OnPropertyChanged();
            }
        }
        public int TimeOffCodeId
        {
            get => _timeOffCodeId;
            set
            {
                if(_timeOffCodeId == value) return;
                _timeOffCodeId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept out of both the table and JSON. Clearing the cached _infoBox makes the next InfoBox
        /// read rebuild the tag with the new text.
        /// </summary>
        [JsonIgnoreAttribute]
        [Ignore]
        public string TimeOffCodeName
        {
            get => _timeOffCodeName;
            set
            {
                if(string.Equals(_timeOffCodeName, value, StringComparison.Ordinal)) return;
                _timeOffCodeName = value;
                _infoBox = null;
                OnPropertyChanged(nameof(InfoBox));
                OnPropertyChanged();
            }
        }

        public string Note
        {
            get => _note;
            set
            {
                if(string.Equals(_note, value, StringComparison.Ordinal)) return;
                _note = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The paid flag chooses the InfoBox style, so a change drops the cached box in the same
        /// way as a new code name does.
        /// </summary>
        public bool IsPaid
        {
            get => _isPaid;
            set
            {
                if(_isPaid == value) return;
                _isPaid = value;
                _infoBox = null;
                OnPropertyChanged(nameof(InfoBox));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// StatusColor and ShowCheckBox both read this status, so both get notices when it changes.
        /// </summary>
        public EntryStatus TimeOffStatusId
        {
            get => _timeOffStatusId;
            set
            {
                if(_timeOffStatusId == value) return;
                _timeOffStatusId = value;
                OnPropertyChanged(nameof(ShowCheckBox));
                OnPropertyChanged(nameof(StatusColor));
                OnPropertyChanged();
            }
        }

        public string RejectDescription
        {
            get => _rejectDescription;
            set
            {
                if(string.Equals(_rejectDescription, value, StringComparison.Ordinal)) return;
                _rejectDescription = value;
                OnPropertyChanged();
            }
        }
        public DateTime CreatedOn
        {
            get => _createdOn;
            set
            {
                if(DateTime.Equals(_createdOn, value)) return;
                _createdOn = value;
                OnPropertyChanged();
            }
        }
        public DateTime UpdatedOn
        {
            get => _updateddOn;
            set
            {
                if(DateTime.Equals(_updateddOn, value)) return;
                _updateddOn = value;
                OnPropertyChanged();
            }
        }
        public string UserId
        {
            get => _userId;
            set
            {
                if(string.Equals(_userId, value, StringComparison.Ordinal)) return;
                _userId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Serialized under the JSON name "Hours". Together with TotalMinute it feeds EntryTime,
        /// hence the EntryTime notice.
        /// </summary>
        [JsonProperty("Hours")] public override int TotalHour
        {
            get => _totalHour;
            set
            {
                if(_totalHour == value) return;
                _totalHour = value;
                OnPropertyChanged(nameof(EntryTime));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shown as two digits in EntryTime, so 5 becomes "05m". Nothing here limits the value to
        /// below 60.
        /// </summary>
        [JsonProperty("Minutes")] public override int TotalMinute
        {
            get => _totalMinute;
            set
            {
                if(_totalMinute == value) return;
                _totalMinute = value;
                OnPropertyChanged(nameof(EntryTime));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A separate text value that is not derived from TotalHour or TotalMinute. Nothing in this
        /// class keeps them in step.
        /// </summary>
        public string HoursTimeOff
        {
            get => _hoursTimeOff;
            set
            {
                if(string.Equals(_hoursTimeOff, value, StringComparison.Ordinal)) return;
                _hoursTimeOff = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// No other setter in this class sets this flag. It changes only when assigned from
        /// outside.
        /// </summary>
        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                if(_hasChanges == value) return;
                _hasChanges = value;
                OnPropertyChanged();
            }
        }
        public string PayrollSource
        {
            get => _payrollSource;
            set
            {
                if(string.Equals(_payrollSource, value, StringComparison.Ordinal)) return;
                _payrollSource = value;
                OnPropertyChanged();
            }
        }
        public string PayrollId
        {
            get => _payrollId;
            set
            {
                if(string.Equals(_payrollId, value, StringComparison.Ordinal)) return;
                _payrollId = value;
                OnPropertyChanged();
            }
        }
        public string ADPPayrollId
        {
            get => _aDPPayrollId;
            set
            {
                if(string.Equals(_aDPPayrollId, value, StringComparison.Ordinal)) return;
                _aDPPayrollId = value;
                OnPropertyChanged();
            }
        }
        public string GustPayrollId
        {
            get => _gustPayrollId;
            set
            {
                if(string.Equals(_gustPayrollId, value, StringComparison.Ordinal)) return;
                _gustPayrollId = value;
                OnPropertyChanged();
            }
        }
        public int ActionBy
        {
            get => _actionBy;
            set
            {
                if(_actionBy == value) return;
                _actionBy = value;
                OnPropertyChanged();
            }
        }

        #region SQLite-net Extensions

        /// <summary>
        /// Computed from TimeOffDateEpoc on every read, so it needs no storage and always follows
        /// the timestamp.
        /// </summary>
        [JsonIgnoreAttribute]
        [Ignore]
        public override DateTime Date => DateTimeHelper.UnixTimeStampToDateTime(TimeOffDateEpoc);

        /// <summary>
        /// The "/" in this format is the current culture's date separator. Day 5 of month 3 gives
        /// "03/05/" followed by the four-digit year when that separator is a slash.
        /// </summary>
        [JsonIgnoreAttribute]
        [Ignore]
        public string FormattedDateMDY => Date.ToString("MM/dd/yyyy");

        #endregion


        #region Visual support

        /// <summary>
        /// A canceled entry shows its checkbox only when its EmployeeId equals the EmployeeId held
        /// in Settings.FirmModel.Firm. Every other status shows it.
        /// </summary>
        [JsonIgnoreAttribute]
        [Ignore]
        public bool ShowCheckBox =>
            TimeOffStatusId == EntryStatus.Canceled
                ? EmployeeId == Settings.FirmModel?.Firm?.EmployeeId
                : true;

        /// <summary>
        /// This color is for display only. It is neither stored nor serialized, and no other member
        /// here reads it.
        /// </summary>
        private Color _rowBackgroundColor;

        [JsonIgnoreAttribute]
        [Ignore]
        public Color RowBackgroundColor
        {
            get => _rowBackgroundColor;
            set
            {
                if(_rowBackgroundColor == value) return;
                _rowBackgroundColor = value;
                OnPropertyChanged(nameof(RowBackgroundColor));
            }
        }

        #endregion

        #region Reflected Properties

        [JsonIgnoreAttribute]
        public override bool IsOffline => false;

        #region SQLite-net Extensions

        /// <summary>
        /// Hours use the current culture and minutes are padded to two digits. For example, 7 hours
        /// and 5 minutes gives "7h 05m".
        /// </summary>
        [JsonIgnoreAttribute]
        [Ignore]
        public override string EntryTime =>
            TotalHour.ToString(CultureInfo.CurrentCulture) + "h " + TotalMinute.ToString("00") + "m";

        [JsonIgnoreAttribute]
        [Ignore]
        public override string EntryDuration => null;

        [JsonIgnoreAttribute]
        [Ignore]
        public override Color StatusColor
        {
            get
            {
                // Transparent remains the result for any status not listed in the switch.
                var color = Color.Transparent;
                switch(TimeOffStatusId)
                {
                    case EntryStatus.Pending:
                        color = Theme.COLOR_STATUS_PENDING;
                        break;
                    case EntryStatus.Submitted:
                        color = Theme.COLOR_STATUS_SUBMITTED;
                        break;
                    case EntryStatus.Rejected:
                        color = Theme.COLOR_STATUS_REJECTED;
                        break;
                    case EntryStatus.Approved:
                        color = Theme.COLOR_STATUS_APPROVED;
                        break;
                    case EntryStatus.Canceled:
                        color = Theme.COLOR_STATUS_CANCELED;
                        break;
                }

                return color;
            }
        }

        #endregion

        public override int EntryId => TimeOffId;

        /// <summary>
        /// Entries of this type are never locked. They always carry the title "PTO" and have no
        /// subtitle, no duration and no start time.
        /// </summary>
        public override bool IsLocked => false;

        public override string Title => "PTO";

        public override string SubTitle => null;

        public override EntryInfoBox InfoBox
        {
            get
            {
                // Built on first read from the code name and paid flag at that moment, then
                // cached in _infoBox until either of them changes.
                if(_infoBox == null)
                {
                    // ShowInfoBox is set to true unconditionally, so the tag is marked to show
                    // even when TimeOffCodeName is null.
                    _infoBox = new EntryInfoBox
                    {
                        InfoBoxText = TimeOffCodeName,
                        ShowInfoBox = true
                    };
                    // Paid entries get a tag filled with #9ACD88 and white text. Unpaid ones get
                    // an outline in that same color, with matching text on a transparent fill.
                    if(IsPaid)
                    {
                        _infoBox.BackgroundColor = Color.FromHex("#9ACD88");
                        _infoBox.TextColor = Color.White;
                        _infoBox.BorderColor = Color.Transparent;
                    }
                    else
                    {
                        _infoBox.BackgroundColor = Color.Transparent;
                        _infoBox.TextColor = Color.FromHex("#9ACD88");
                        _infoBox.BorderColor = Color.FromHex("#9ACD88");
                    }
                }

                return _infoBox;
            }
        }

        public override DateTime? StartDateTime => null;

        #endregion
    }
}
