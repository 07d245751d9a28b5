// Stand-in for Plugin.Geolocator: the position type and the geolocator interface that
// each platform implements (IPlatformService.GetGeolocator hands it out), and the device's
// geolocator, whose position the host feeds.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public interface IGeolocator
    {
        bool IsListening { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance);
        Task<bool> StopListeningAsync();
    }
}

namespace Plugin.Geolocator
{
    /// <summary>
    /// The device's geolocator, as a platform head hands it out (IPlatformService.GetGeolocator). No
    /// device here: the host feeds the position (DevicePosition); without one no fix is had (null).
    /// </summary>
    public class GeolocatorImplementation : Abstractions.IGeolocator
    {
        /// <summary>Where the device is; setting it moves the device and tells the listeners.</summary>
        public static Abstractions.Position DevicePosition
        {
            get => devicePosition;
            set
            {
                devicePosition = value;
                if (value != null)
                    Moved?.Invoke(null, new Abstractions.PositionEventArgs(value));
            }
        }

        private static Abstractions.Position devicePosition;
        private static event EventHandler<Abstractions.PositionEventArgs> Moved;

        public bool IsListening { get; private set; }

        public event EventHandler<Abstractions.PositionEventArgs> PositionChanged;

        public Task<Abstractions.Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            var position = DevicePosition;
            return Task.FromResult(position == null ? null : new Abstractions.Position(position.Latitude, position.Longitude)
            {
                Accuracy = position.Accuracy,
                Timestamp = DateTimeOffset.Now,
            });
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance)
        {
            if (!IsListening)
                Moved += OnMoved;
            IsListening = true;
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            Moved -= OnMoved;
            IsListening = false;
            return Task.FromResult(true);
        }

        private void OnMoved(object sender, Abstractions.PositionEventArgs e) => PositionChanged?.Invoke(this, e);
    }
}
