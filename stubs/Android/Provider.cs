// Stand-in for Android (Mono.Android): Android.Provider.Settings (Secure.AndroidId read through GetString, the settings screens' actions) and Android.Net.Uri.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's secure setting; android_id is a 16-hex-digit id derived from this machine.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                if (name == AndroidId)
                {
                    var hash = SHA256.HashData(Encoding.UTF8.GetBytes("android_id:" + Environment.MachineName + "/" + Environment.UserName));
                    return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
                }
                return null;
            }
        }

        /// <summary>Imported with `using static` by SwitchAccount; nothing of it is called.</summary>
        public static class System { }
    }
}

namespace Android.Net
{
    /// <summary>An intent's data address ("package:..."); nothing reads it back.</summary>
    public class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new Uri();
    }
}
