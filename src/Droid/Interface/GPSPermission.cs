/*
 * Implements the GPS checks on Android. IsLocationEnabled reports whether the GPS provider is
 * switched on, and EnableGPS opens the system location settings screen.
 */
using Android.Content;
using Android.Locations;
using Android.Provider;
using BraroDex.Models;

namespace BraroDex.Droid.Interface
{
    class GPSPermission : IGPSPermission
    {
        public bool IsLocationEnabled()
        {
            LocationManager locationManager = (LocationManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.LocationService);
            // Only the GPS provider is checked, so network-only location still returns false.
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public void EnableGPS()
        {
            Xamarin.Forms.Forms.Context.StartActivity(new Intent(Settings.ActionLocationSourceSettings));
        }
    }
}
