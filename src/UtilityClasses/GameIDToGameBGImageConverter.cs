/*
 * Turns a game id into a background image file name, using the same type codes as
 * GameIDToGameTypeIconConverter.GetShowGameType.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameIDToGameBGImageConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // For example, "27" gives "GameBG_COBRA.png", and an unknown or null id gives
                // "GameBG_NLH.png". Every id therefore maps to some file name.
                return "GameBG_" + GameIDToGameTypeIconConverter.GetShowGameType(System.Convert.ToString(value)) + ".png";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameIDToGameBGImageConverter-Convert " + ex.Message);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
