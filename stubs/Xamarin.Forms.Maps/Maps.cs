// Stand-in for Xamarin.Forms.Maps: positions, distances, map spans, pins and a Map view that
// keeps its pins and the region last moved to (no native map is drawn here).
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        private const double MetersPerKilometer = 1000.0;

        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }
        public double Kilometers => Meters / MetersPerKilometer;

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);
    }

    public sealed class MapSpan
    {
        private const double EarthRadiusKm = 6371.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 8.983152841195214E-06), 90.0);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 8.983152841195214E-06), 180.0);
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>Half the smaller side of the span.</summary>
        public Distance Radius
        {
            get
            {
                var latKm = LatitudeDegrees * Math.PI / 180.0 * EarthRadiusKm;
                var lngKm = LongitudeDegrees * Math.PI / 180.0 * EarthRadiusKm * Math.Cos(Center.Latitude * Math.PI / 180.0);
                return Distance.FromKilometers(Math.Min(latKm, lngKm) / 2);
            }
        }

        /// <summary>The span whose smaller side is twice the radius, centred on center.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latDegrees = 2 * radius.Kilometers / EarthRadiusKm * 180.0 / Math.PI;
            var cos = Math.Cos(center.Latitude * Math.PI / 180.0);
            var lngDegrees = cos > 1e-9 ? latDegrees / cos : 180.0;
            return new MapSpan(center, latDegrees, lngDegrees);
        }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class Pin : Element
    {
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), null);
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), null);

        public PinType Type
        {
            get => (PinType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }
    }

    public class Map : View
    {
        public static readonly BindableProperty VisibleRegionProperty =
            BindableProperty.Create(nameof(VisibleRegion), typeof(MapSpan), typeof(Map), null);

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion
        {
            get => (MapSpan)GetValue(VisibleRegionProperty);
            private set => SetValue(VisibleRegionProperty, value);
        }

        public void MoveToRegion(MapSpan mapSpan)
        {
            // Here the new span becomes VisibleRegion at once. In Xamarin.Forms, MoveToRegion only
            // asks the native map to move, and VisibleRegion changes when the renderer reports the
            // region actually shown.
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        }
    }
}
