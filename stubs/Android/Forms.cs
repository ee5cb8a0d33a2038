// Stand-in for Xamarin.Forms.Platform.Android: the Forms static class (Init, Context) and FormsAppCompatActivity.
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    /// <summary>Platform start-up: Forms.Init(activity, bundle) makes the activity the app's context on Android.</summary>
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.RuntimePlatform = Device.Android;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The activity that hosts a Xamarin.Forms application.</summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>The application this activity loaded.</summary>
        public Application Application { get; private set; }

        /// <summary>Shows the application: it becomes this activity's, and it starts (OnStart, then its page appears).</summary>
        protected void LoadApplication(Application application)
        {
            Application = application ?? throw new System.ArgumentNullException(nameof(application));
            application.SendStart();
        }
    }
}
