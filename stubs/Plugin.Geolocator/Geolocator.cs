// Stand-in for Plugin.Geolocator.Abstractions: the position type and the geolocator interface that
// each platform implements (IPlatformService.GetGeolocator hands it out).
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

    /// <summary>
    /// The library's interface also has availability and heading members and a last-known-position
    /// call, which this stub leaves out.
    /// </summary>
    public interface IGeolocator
    {
        bool IsListening { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance);
        Task<bool> StopListeningAsync();
    }
}
