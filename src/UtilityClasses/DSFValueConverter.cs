/*
 * Reads a number with the invariant culture, so "12.5" uses a dot, and returns the result of
 * App.ConvertHeightPixelsToDp for layout bindings. Values that are not numbers come back
 * unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class DSFValueConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The value is narrowed to float before the call, so 12.5 is passed as 12.5f.
                return App.ConvertHeightPixelsToDp((float)System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DSFValueConverter-Convert " + ex.Message);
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
