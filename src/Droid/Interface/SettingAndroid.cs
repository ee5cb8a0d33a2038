/*
 * Opens this app's own details page in the Android system settings, where the user can change its
 * permissions.
 */
using Android.Content;
using Android.Provider;
using BraroDex.Models;

namespace BraroDex.Droid.Interface
{
    class SettingAndroid : ISetting
    {
        public void OpenSettings()
        {
            var context = Xamarin.Forms.Forms.Context;
            context.StartActivity(new Intent(Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + context.PackageName)));
        }
    }
}
