/*
 * Turns a hex color string from data into a Color, trimming spaces first. Null or blank text gives
 * white, and so does any exception while parsing.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameLobbyColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string ColorCode = System.Convert.ToString(value);
                // Color.FromHex takes forms such as "#RRGGBB" and "#AARRGGBB".
                return string.IsNullOrWhiteSpace(ColorCode) ? Color.White : Color.FromHex(ColorCode.Trim());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyColorConverter-Convert " + ex.Message);
            }
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
