// Stand-in for Android (Mono.Android): Java.Lang.Object, Android.App.Activity and its attribute, Context, Bundle, the manifest enums, the package manager.
using System;

namespace Java.Lang
{
    /// <summary>The base of every Android object: disposing it releases the (here absent) Java peer.</summary>
    public class Object : IDisposable
    {
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Android.Content
{
    /// <summary>An Android context: here only the content resolver the Droid services hand to Settings.Secure.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public const string LocationService = "location";
        /// <summary>
        /// Shared by every context. GetSystemService gives it for "location" and null for any other
        /// name in this stub, unlike Android, which also serves other system services.
        /// </summary>
        static readonly Android.Locations.LocationManager locationManager = new Android.Locations.LocationManager();

        /// <summary>A system service by name: here only the location manager.</summary>
        public Java.Lang.Object GetSystemService(string name) => name == LocationService ? locationManager : null;

        /// <summary>Starts an activity (the location or the app's settings screen): the stand-in phone has none to show.</summary>
        public void StartActivity(Intent intent) { }

        /// <summary>The app's package: here the name of the head assembly the activity belongs to.</summary>
        public string PackageName => GetType().Assembly.GetName().Name;
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(string action) { }
        public Intent(string action, Android.Net.Uri uri) { }
    }

    /// <summary>Passed to Settings.Secure.GetString; holds nothing.</summary>
    public class ContentResolver : Java.Lang.Object { }
}

namespace Android.Locations
{
    /// <summary>The phone's location providers: the stand-in phone has its location switched on.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        /// <summary>
        /// Only the GPS provider counts as on in this stub. Android answers for each provider from
        /// the device's settings.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider;
    }
}

namespace Android.OS
{
    /// <summary>Saved instance state; the phone launches with none.</summary>
    public class Bundle : Java.Lang.Object { }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10 }

    /// <summary>The installed packages: the version the package declares is its assembly's version (major.minor.build).</summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Flags are ignored in this stub, and the version comes from the assembly named by the
        /// package. Android reads the installed package and throws NameNotFoundException for an
        /// unknown name.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = System.Reflection.Assembly.Load(packageName).GetName().Version.ToString(3) };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags { }

    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824 }
}

namespace Android.Content.Res
{
    /// <summary>The stand-in phone's screen: 1080 x 1920 pixels at density 3.</summary>
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f };
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.App
{
    using Android.Content.PM;
    using Android.OS;

    /// <summary>Marks an activity class; the phone launches the one with MainLauncher = true.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>An activity: a context with a window. The host (the phone) drives its life cycle.</summary>
    public class Activity : Android.Content.Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        /// <summary>
        /// Empty here. On Android an override must call base.OnCreate, or the system throws
        /// SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>Host hook: what the system does when it starts the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        /// <summary>True once the activity is finished; the host (the phone) then ends the app.</summary>
        public bool IsFinishing { get; private set; }

        /// <summary>Finishes this activity and those of its task below it: the app ends.</summary>
        public void FinishAffinity() => IsFinishing = true;

        /// <summary>Finishes this activity, the app's only one: the app ends.</summary>
        public void Finish() => IsFinishing = true;
    }
}
