/*
 * Converts a profile photo value into an ImageSource with the ProfileImageFromURL converter and
 * the invariant culture; if conversion throws, the player ID is logged with the error and a
 * default avatar file is returned.
 */
using System;
using System.Globalization;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Helpers
{
    public class GSCommanMethods
    {
        public ImageSource GetProfileImageWithoutURLChecking(string ProfilePhoto, long PlayerID)
        {
            try
            {
                return (ImageSource)new ProfileImageFromURL().Convert(ProfilePhoto, typeof(ImageSource), null, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GSCommanMethods-GetProfileImageWithoutURLChecking " + PlayerID + " " + ex.Message);
                return ImageSource.FromFile("DefaultAvatar25");
            }
        }
    }
}
