/*
 * Converts numeric text to a double for binding, with 0 for anything that doesn't parse, and
 * converts back to invariant text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class StringToDoubleConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double Result;
                // NumberStyles.Any with the invariant culture reads "1,234.5" as 1234.5. A comma
                // is never taken as a decimal point.
                return double.TryParse(System.Convert.ToString(value), NumberStyles.Any, CultureInfo.InvariantCulture, out Result) ? Result : 0d;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StringToDoubleConverter-Convert " + ex.Message);
            }
            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The invariant culture here matches the parsing above, so 1234.5 becomes "1234.5" on
            // any device.
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
