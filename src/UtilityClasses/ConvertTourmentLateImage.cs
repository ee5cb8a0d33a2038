/*
 * Reads a true/false flag from loosely typed data. A bool is returned as it is, and a number is
 * true only above zero. Text is true only for "Y" or "True" in any letter case, and any error
 * gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class ConvertTourmentLateImage : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is bool)
                    return (bool)value;
                string Value = System.Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim() ?? "";
                double Number;
                // NumberStyles.Any with the invariant culture also accepts forms such as "1,000"
                // or "-3". "0" and "-3" give false.
                if (double.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out Number))
                    return Number > 0;
                return Value.Equals("Y", StringComparison.OrdinalIgnoreCase) || Value.Equals("True", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConvertTourmentLateImage-Convert " + ex.Message);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack hands the bool back unchanged; it does not rebuild the original text or
            // number.
            return value;
        }
        #endregion
    }
}
