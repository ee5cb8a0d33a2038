// Stand-in for Android (Mono.Android): one type for each namespace the Droid files import but use nothing of.
namespace Android
{
    /// <summary>Imported by `using Android;` (UniqueIdAndroid).</summary>
    public static class Manifest { }
}

namespace Android.Runtime
{
    public static class JNIEnv { }
}

namespace Android.Telephony
{
    public class TelephonyManager { }
}

namespace Android.Webkit
{
    public class CookieManager { }
}
