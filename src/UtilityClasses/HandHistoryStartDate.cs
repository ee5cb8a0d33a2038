/*
 * Reformats a hand's start time text for display, day first with a 24-hour clock. Text that
 * doesn't parse is passed through unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The start time of a hand (TransDate) as day/month/year hour:minute.
    /// </summary>
    public class HandHistoryStartDate : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Parsing with the invariant culture reads the stored text the same way whatever
                // the device language.
                if (DateTime.TryParse(System.Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime StartDate))
                {
                    // In a custom format each slash stands for the current culture's date
                    // separator, so on some devices the separator shown is not a slash.
                    return StartDate.ToString("dd/MM/yyyy HH:mm");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryStartDate-Convert " + ex.Message);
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
