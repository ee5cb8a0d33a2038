/*
 * Colours a rank label. Ranks 1, 2 and 3 each get their own hex colour, and every other rank is
 * white.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class StringToColorConverterForrank : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The rank is compared as trimmed text, not parsed as a number. So " 2 " matches
                // the second colour, while "02", "2.0", null and empty input fall to white.
                switch (System.Convert.ToString(value)?.Trim())
                {
                    case "1":
                        return Color.FromHex("#FFD700");
                    case "2":
                        return Color.FromHex("#C0C0C0");
                    case "3":
                        return Color.FromHex("#CD7F32");
                    default:
                        return Color.White;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StringToColorConverterForrank-Convert " + ex.Message);
            }
            // Reached only when converting the value throws; white is used after logging.
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
