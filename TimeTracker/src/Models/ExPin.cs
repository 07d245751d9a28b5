/*
 * Extends the Xamarin.Forms.Maps pin with the text fields of one clock event; the map annotation
 * template binds UserName, TimerAction, LocationTime and AddressLabel from it.
 */
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace TimeTracker.Models
{
    /// <summary>A map pin for one clock event (the GeoLocationEvent's fields), with the events grouped under it.</summary>
    public class ExPin : Pin
    {
        public string TimerAction { get; set; }
        public string DeviceInfo { get; set; }
        public string LocationType { get; set; }
        /// <summary>
        /// Accuracy, LocationTime and TotalTime are strings, so they are shown as set, not
        /// formatted here.
        /// </summary>
        public string Accuracy { get; set; }
        public string LocationTime { get; set; }
        public bool DislpayUserNameAsPin { get; set; }
        public string UserName { get; set; }
        public string TimeCardClockType { get; set; }
        public string TimerClockType { get; set; }
        public string AddressLabel { get; set; }
        public string CountryLabel { get; set; }
        public string ClientName { get; set; }
        public string ActivityName { get; set; }
        public string DurationLabel { get; set; }
        public string TotalTime { get; set; }
        /// <summary>
        /// Pins grouped under this one; it stays null until a caller assigns a list.
        /// </summary>
        public List<ExPin> SubPins { get; set; }
    }
}
