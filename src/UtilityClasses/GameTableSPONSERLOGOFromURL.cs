/*
 * Chooses a sponsor logo image. Text starting with "http" in any case loads from the web, and
 * other text is a local file. Blank text or a malformed address gives null, meaning no image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameTableSPONSERLOGOFromURL : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string LogoURL = System.Convert.ToString(value);
                if (string.IsNullOrWhiteSpace(LogoURL))
                    return null;
                if (LogoURL.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return ImageSource.FromUri(new Uri(LogoURL));
                // Any text that does not start with "http" is treated as a file name, for example
                // "logo.png".
                return ImageSource.FromFile(LogoURL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableSPONSERLOGOFromURL-Convert " + ex.Message);
                return null;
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
