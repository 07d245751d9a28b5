/*
 * Builds map data from a list of geolocation events handed over through _navParamsService. It
 * parses each event's latitude and longitude strings into a route polyline and a list of pins,
 * with child events nested as SubPins. It then sets a visible region centred on the points. An
 * event whose own coordinates fail to parse is skipped along with its children. The constructor
 * reads GeoLocations once and clears it, so the caller must set it before this view model is
 * created.
 */
using System.Collections.Generic;
using System.Linq;
using TimeTracker.Helpers;
using TimeTracker.Models;
using Xamarin.Forms.Maps;

namespace TimeTracker.ViewModels
{
    public class MapViewModel : BaseViewModel
    {
        private List<Position> _routeCoordinates;
        private List<ExPin> _pins;
        private MapSpan _visibleRegion;

        /// <summary>
        /// These setters raise only OnPropertyChanged; the route points follow the order of the
        /// events.
        /// </summary>
        public List<Position> RouteCoordinates
        {
            get => _routeCoordinates;
            set
            {
                _routeCoordinates = value;
                OnPropertyChanged();
            }
        }
        public List<ExPin> Pins
        {
            get => _pins;
            set
            {
                _pins = value;
                OnPropertyChanged();
            }
        }

        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            set
            {
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public MapViewModel()
        {
            // The list is taken once and the navigation parameter is cleared, so a second instance
            // would find it null.
            List<API.GeoLocationEvent> allLocation = _navParamsService.GeoLocations;
            // Освобождаем навигационные параметры для дальнейшего использования.
            _navParamsService.GeoLocations = null;

            List<double> latitudeList = new List<double>();
            List<double> longitudeList = new List<double>();
            List<Position> routeCoordinates = new List<Position>();
            List<ExPin> pins = new List<ExPin>();

            string decimalSeparator = ConvertHelper.GetNumberDecimalSeparator();
            // The separator used in the coordinate strings is guessed from the first event's
            // latitude: "." if it contains one, otherwise ",". Each value then has that separator
            // replaced with the culture's decimal separator before parsing; for example, "55.75"
            // becomes "55,75" under a comma culture. This covers every event and child.
            string coordValueSeparator = (allLocation.FirstOrDefault()?.Latitude?.Contains(".") ?? false) ? "." : ",";

            foreach (API.GeoLocationEvent item in allLocation)
            {
                // Both coordinates must parse; otherwise the event adds no route point, no bounds
                // and no pin.
                if (double.TryParse(item.Latitude.Replace(coordValueSeparator, decimalSeparator), out double lat) &&
                    double.TryParse(item.Longitude.Replace(coordValueSeparator, decimalSeparator), out double lng))
                {
                    Position pos = new Position(lat, lng);

                    // Для П.1 ТЗ.
                    latitudeList.Add(lat);
                    longitudeList.Add(lng);
                    // Для П.2 ТЗ.
                    routeCoordinates.Add(pos);

                    // Для П.3 ТЗ.
                    ExPin pin = CreatePin(item, pos);
                    {
                        // Группируем пины дочерних событий в рамках основного события.
                        if (item.SubGeoLocationEvents != null)
                        {
                            // SubPins is created whenever children exist, even if none of them
                            // parse, so it can be an empty list.
                            pin.SubPins = new List<ExPin>();
                            foreach (API.GeoLocationEvent childItem in item.SubGeoLocationEvents)
                            {
                                if (double.TryParse(childItem.Latitude.Replace(coordValueSeparator, decimalSeparator), out double subLat) &&
                                    double.TryParse(childItem.Longitude.Replace(coordValueSeparator, decimalSeparator), out double subLng))
                                {
                                    Position subPos = new Position(subLat, subLng);
                                    ExPin subPin = CreatePin(childItem, subPos);
                                    pin.SubPins.Add(subPin);
                                }
                            }
                        }
                    }
                    pins.Add(pin);
                }
            }
            RouteCoordinates = routeCoordinates;
            Pins = pins;

            // With no parsable points VisibleRegion is left unset.
            if (latitudeList.Any() && longitudeList.Any())
            {
                // Для П.1 ТЗ.
                double minLat = latitudeList.Min();
                double maxLat = latitudeList.Max();
                double minLng = longitudeList.Min();
                double maxLng = longitudeList.Max();

                // The centre is the midpoint of the bounding box; for example, latitudes 10 and 20
                // give 15.
                double avgLat = (minLat + maxLat) / 2;
                double avgLng = (minLng + maxLng) / 2;

                // The distance between the south-west and north-east corners of the bounding box
                // is used as the radius around the centre.
                double distanceInMeters = GPSHelper.CalculateDistanceInMeters(
                    new Plugin.Geolocator.Abstractions.Position(minLat, minLng),
                    new Plugin.Geolocator.Abstractions.Position(maxLat, maxLng));

                VisibleRegion = MapSpan.FromCenterAndRadius(new Position(avgLat, avgLng), Distance.FromMeters(distanceInMeters));
            }
        }

        /// <summary>
        /// Copies the event's display fields onto a generic pin at the given position; it is used
        /// for both top-level and child events.
        /// </summary>
        private ExPin CreatePin(API.GeoLocationEvent geolocationEvent, Position position)
        {
            return new ExPin
            {
                Type = PinType.Generic,
                Position = position,
                TimerAction = geolocationEvent.TimerAction,
                DeviceInfo = geolocationEvent.DeviceInfo,
                LocationType = geolocationEvent.LocationType,
                Accuracy = geolocationEvent.Accuracy,
                LocationTime = geolocationEvent.LocationTime,
                Label = "label", // For Marker in MapPage.xaml
                DislpayUserNameAsPin = geolocationEvent.DisplayUserNameAsPin,
                UserName = geolocationEvent.UserName,
                TimeCardClockType = geolocationEvent.TimeCardClockType,
                TimerClockType = geolocationEvent.TimerClockType,
                AddressLabel = geolocationEvent.AddressLabel,
                CountryLabel = geolocationEvent.CountryLabel,
                ClientName = geolocationEvent.ClientName,
                ActivityName = geolocationEvent.ActivityName,
                DurationLabel = geolocationEvent.DurationLabel,
                TotalTime = geolocationEvent.TotalTime,
            };
        }
    }
}
