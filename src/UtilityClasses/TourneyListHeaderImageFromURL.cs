/*
 * Builds a tournament list header image source from a remote address or a local file name. Blank
 * input gives no image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string HeaderImageURL = System.Convert.ToString(value);
                if (string.IsNullOrWhiteSpace(HeaderImageURL))
                    return null;
                // The prefix test ignores letter case, so it also matches https addresses.
                // Anything else is treated as a bundled file name.
                if (HeaderImageURL.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return ImageSource.FromUri(new Uri(HeaderImageURL));
                return ImageSource.FromFile(HeaderImageURL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyListHeaderImageFromURL-Convert " + ex.Message);
                // A malformed address throws in the Uri constructor and ends here, leaving the
                // header without an image.
                return null;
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
