/*
 * Builds a profile picture source from text: a remote address, a local file name, or a fallback
 * avatar.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class ProfileImageFromURL : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string ImageURL = System.Convert.ToString(value);
                // Blank or null input falls back to the DefaultAvatar25 file.
                if (string.IsNullOrWhiteSpace(ImageURL))
                    return ImageSource.FromFile("DefaultAvatar25");
                // The prefix test ignores letter case, so it also matches https addresses.
                if (ImageURL.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return ImageSource.FromUri(new Uri(ImageURL));
                return ImageSource.FromFile(ImageURL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfileImageFromURL-Convert " + ex.Message);
                // A malformed address makes the Uri constructor throw, and the avatar fallback
                // then keeps the picture from going empty.
                return ImageSource.FromFile("DefaultAvatar25");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hands the value back unchanged, with no conversion.
            return value;
        }
        #endregion
    }
}
