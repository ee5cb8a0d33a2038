/*
 * Maps a numeric amount to full opacity when it is above zero, and to full transparency otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class OpacityConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double Amount;
                // Parsing with NumberStyles.Any and the invariant culture reads "1,250.50" as
                // above zero and gives 1.0. "0", "-3", blank or non-numeric text give 0.0.
                return double.TryParse(System.Convert.ToString(value), NumberStyles.Any, CultureInfo.InvariantCulture, out Amount) && Amount > 0 ? 1.0 : 0.0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OpacityConverter-Convert " + ex.Message);
            }
            return 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
