/*
 * Gives the distance between two Geolocator positions in metres, using the distance calculation of
 * Xamarin.Essentials.
 */
using Xamarin.Essentials;

namespace TimeTracker.Helpers
{
    public static class GPSHelper
    {
        public static double CalculateDistanceInMeters(Plugin.Geolocator.Abstractions.Position from, Plugin.Geolocator.Abstractions.Position to)
        {
            // Kilometres times 1000, so 1.25 km gives 1250 m.
            return Location.CalculateDistance(from.Latitude, from.Longitude, to.Latitude, to.Longitude, DistanceUnits.Kilometers) * 1000;
        }
    }
}
