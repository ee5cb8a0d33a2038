/*
 * Maps a value that converts to true to full opacity 1.0, and false or null to 0.5.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class BoolenOpacityConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean(null) gives false, so null dims. Text that is not a bool, such
                // as "abc", throws, and the value ends at full opacity 1.0 below.
                return System.Convert.ToBoolean(value) ? 1.0 : 0.5;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BoolenOpacityConverter-Convert " + ex.Message);
            }
            return 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
