/*
 * Closes the app on Android by finishing the Forms activity and every activity below it in its
 * task.
 */
using Android.App;
using BraroDex.Models;

namespace BraroDex.Droid.Interface
{
    class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            ((Activity)Xamarin.Forms.Forms.Context).FinishAffinity();
        }
    }
}
