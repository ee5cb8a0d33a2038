/*
 * Gives a visibility flag that is false only when the row's game status equals the
 * ConverterParameter, so with parameter "0" pre-flop rows are hidden and every other round shows.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// false for the game status given as ConverterParameter (the pre-flop status "0"), true for the others.
    /// </summary>
    public class HandHistoryHidePreflop : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only the status is trimmed and the parameter is compared as given, so a
                // parameter with spaces never matches. A null parameter becomes an empty string.
                return System.Convert.ToString(value)?.Trim() != System.Convert.ToString(parameter);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryHidePreflop-Convert " + ex.Message);
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
