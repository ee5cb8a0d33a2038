/*
 * Chooses the image name for one VIP star. The ConverterParameter is the star's position, and the
 * star is lit when that position is within the player's level.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class VIPStarImgConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int VIPLevel = System.Convert.ToInt32(value);
                // With level 3, stars 1 to 3 give star_orange and stars 4 and 5 give star_grey.
                // Non-numeric input throws and falls back to grey.
                return System.Convert.ToInt32(parameter) <= VIPLevel ? "star_orange" : "star_grey";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error VIPStarImgConverter-Convert " + ex.Message);
            }
            return "star_grey";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
