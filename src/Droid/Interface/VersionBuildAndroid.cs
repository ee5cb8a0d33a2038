/*
 * Reads the app's version name from its installed package info, for the shared AppVersionBuild
 * service.
 */
using BraroDex.Models;

namespace BraroDex.Droid.Interface
{
    class VersionBuildAndroid : AppVersionBuild
    {
        public string GetVersionNumber()
        {
            var context = Xamarin.Forms.Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
