/*
 * Shows or hides items by game id "27". With parameter "C" the result is true only for "27"; with
 * any other parameter, or none, it is true for every id except "27".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameIdVisiblelityConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool IsCobra = System.Convert.ToString(value)?.Trim() == "27";
                return System.Convert.ToString(parameter) == "C" ? IsCobra : !IsCobra;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameIdVisiblelityConverter-Convert " + ex.Message);
            }
            // If an error occurs, the item stays visible.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
