// Stand-in for Xamarin.Essentials: the device facades the code calls (launcher, location, display, app settings, main thread, speech).
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>Any absolute URI can be opened: the phone stand-in shows it.</summary>
        public static Task<bool> CanOpenAsync(string uri)
            => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));

        /// <summary>Nothing is opened; the URI is recorded where Device.OpenUri records it (Device.LastOpenedUri / UriOpened).</summary>
        public static Task OpenAsync(string uri)
        {
            Xamarin.Forms.Device.OpenUri(new Uri(uri));
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) : this(accuracy, TimeSpan.Zero) { }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }
    }

    /// <summary>The stand-in device has a position fix only when the environment gives one: BRARODEX_LAT and BRARODEX_LON
    /// (invariant decimal degrees). Without them (or when they do not parse) there is no fix and the result is null.</summary>
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceFix());

        /// <summary>
        /// This stub checks no permission or location setting. Xamarin.Essentials throws
        /// PermissionException or FeatureNotEnabledException in those cases.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(DeviceFix());

        static Location DeviceFix()
        {
            if (double.TryParse(Environment.GetEnvironmentVariable("BRARODEX_LAT"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(Environment.GetEnvironmentVariable("BRARODEX_LON"), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                && lat >= -90 && lat <= 90 && lon >= -180 && lon <= 180)
                return new Location(lat, lon);
            return null;
        }
    }

    public class DisplayInfo
    {
        public DisplayInfo(double density) { Density = density; }

        /// <summary>Device pixels per layout unit.</summary>
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The stand-in screen works in layout units: one device pixel per unit.</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1.0);
    }

    public static class AppInfo
    {
        /// <summary>Would open the system's settings page for the app; there is none here.</summary>
        public static void ShowSettingsUI()
        {
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => !Xamarin.Forms.Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);

        /// <summary>Runs the action on the UI thread (at once when already there); the task ends when it has run.</summary>
        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread) { action(); return Task.CompletedTask; }
            var done = new TaskCompletionSource<bool>();
            BeginInvokeOnMainThread(() => { try { action(); done.SetResult(true); } catch (Exception ex) { done.SetException(ex); } });
            return done.Task;
        }
    }

    public static class Vibration
    {
        /// <summary>There is no motor here: the request is counted (VibrateCount) and ends at once.</summary>
        public static int VibrateCount { get; private set; }

        public static void Vibrate(TimeSpan duration) => VibrateCount++;
    }

    public class SpeechOptions
    {
        public float? Volume { get; set; }
    }

    public static class TextToSpeech
    {
        /// <summary>There is no speaker here: the text is not spoken and the task ends at once.</summary>
        public static Task SpeakAsync(string text, SpeechOptions options) => Task.CompletedTask;
    }

    /// <summary>Named by a using alias only (DeviceInfo = Xamarin.Essentials.DeviceInfo); no member is read.</summary>
    public static class DeviceInfo
    {
    }

    /// <summary>Imported with "using static" only; no member is used.</summary>
    public static class Platform
    {
    }

    /// <summary>Imported with "using static" only; no member is used.</summary>
    public static class Permissions
    {
    }
}
