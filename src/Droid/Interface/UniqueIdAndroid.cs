/*
 * Returns the device's ANDROID_ID, read from Settings.Secure through the Forms context's content
 * resolver. Any exception during the lookup is logged, and an empty string is returned instead.
 */
using System;
using System.Text;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;using Android.Telephony;
using BraroDex.Models;
using Android;
using Android.Content.PM;
using static Android.Provider.Settings;
using static Android.Provider.Settings.Secure;
using System.Runtime.CompilerServices;
using BraroDex.UtilityClasses;
 
 

namespace BraroDex.Droid.Interface
{
    class UniqueIdAndroid : IDevice
    {
        public string GetIdentifier()
        {
            // Starting with an empty string means a failed lookup returns an empty string rather
            // than null.
            string id = string.Empty;

            try
            {
                id = Android.Provider.Settings.Secure.GetString(Xamarin.Forms.Forms.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("ERROR GetIdentifier Android=" + ex.Message);
            }
            
            return id;
        }
    }
}
