/*
 * Ends the activity behind the Xamarin.Forms context by calling Finish. The cast throws if that
 * context is not an Activity.
 */
using BraroDex.Models;
using static Android.Provider.Settings.System;
using Android.Views;
using Xamarin.Forms;


namespace BraroDex.Droid.Interface
{
    class SwitchAccount : ISwitchAccount
    {
        public void SwitchAcct()
        {
            ((Android.App.Activity)Xamarin.Forms.Forms.Context).Finish();
        }
    }

}
