/*
 * Chooses a player's avatar image. Text starting with "http" in any case (which covers "https")
 * loads from the web, and other text is a local file. Blank or unusable text gives the
 * "DefaultAvatar25" file.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameTablePlayerAvatarFromURL : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string AvatarURL = System.Convert.ToString(value);
                if (string.IsNullOrWhiteSpace(AvatarURL))
                    return ImageSource.FromFile("DefaultAvatar25");
                // A malformed address makes new Uri throw UriFormatException, which the catch
                // turns into the default avatar.
                if (AvatarURL.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return ImageSource.FromUri(new Uri(AvatarURL));
                return ImageSource.FromFile(AvatarURL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePlayerAvatarFromURL-Convert " + ex.Message);
                return ImageSource.FromFile("DefaultAvatar25");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack returns the value unchanged.
            return value;
        }
        #endregion
    }
}
