/*
 * Negates a boolean in both binding directions, so a two-way binding round-trips the same value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean accepts "True" and "False" text and reads null as false, so
                // null becomes true. Other text throws and yields false after logging.
                return !System.Convert.ToBoolean(value);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error InverseBooleanConverter-Convert " + ex.Message);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !System.Convert.ToBoolean(value);
        }

        #endregion
    }
}
