/*
 * Starts the app on Android. It initializes Xamarin.Forms, stores screen metrics in static App
 * fields for shared layout code, and registers the Android implementations of the shared service
 * interfaces. Only after that does it load the App.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using BraroDex.Droid.Interface;
using BraroDex.Models;
using Xamarin.Forms;

namespace BraroDex.Droid
{
    [Activity(Label = "BraroDex", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            var metrics = Resources.DisplayMetrics;
            App.DSF = metrics.Density;
            // Sizes are in density-independent units: 1080 pixels at density 3 give 360.
            App.DisplayScreenWidth = metrics.WidthPixels / metrics.Density;
            App.DisplayScreenHeight = metrics.HeightPixels / metrics.Density;
            // Scale factors are relative to a 1080x1920 pixel design, so a 720x1280 screen gives
            // about 0.667 on both axes. DisplayScale takes the smaller factor so a layout fits
            // both ways.
            App.DisplayScaleX = metrics.WidthPixels / 1080f;
            App.DisplayScaleY = metrics.HeightPixels / 1920f;
            App.DisplayScale = System.Math.Min(App.DisplayScaleX, App.DisplayScaleY);

            // These are registered before LoadApplication, so DependencyService.Get can resolve
            // them from the moment App is constructed.
            DependencyService.Register<IDevice, UniqueIdAndroid>();
            DependencyService.Register<IScreen, ScreenHelper>();
            DependencyService.Register<IScreenshotManager, ScreenshotManager>();
            DependencyService.Register<ISwitchAccount, SwitchAccount>();
            DependencyService.Register<IGPSPermission, GPSPermission>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            DependencyService.Register<AppVersionBuild, VersionBuildAndroid>();
            DependencyService.Register<ISetting, SettingAndroid>();

            LoadApplication(new App());
        }
    }
}
