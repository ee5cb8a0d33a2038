/*
 * Turns a number into a flag that is true only when it is above zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class IntToBoolConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null converts to 0 and gives false. A double is rounded first, so 0.6 gives
                // true. Text that isn't a number throws, is logged and gives false.
                return System.Convert.ToInt32(value) > 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IntToBoolConverter-Convert " + ex.Message);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
