/*
 * Negates a boolean flag to give a visibility value. Null is treated as false, so it makes the
 * element visible.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class StartTimeVisibility : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return !System.Convert.ToBoolean(value ?? false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StartTimeVisibility-Convert " + ex.Message);
                // Text that isn't a boolean, such as "yes", ends here and keeps the element
                // visible.
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value without negating it back.
            return value;
        }
        #endregion
    }
}
