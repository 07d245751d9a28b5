/*
 * True only when Xamarin.Essentials reports full internet access; local or limited access counts
 * as offline.
 */
using Xamarin.Essentials;

namespace TimeTracker.Helpers
{
    public static class ConnectivityHelper
    {
        public static bool HasConnection()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
