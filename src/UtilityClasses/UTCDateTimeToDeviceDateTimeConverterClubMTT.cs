/*
 * Shows a UTC start time in the device's time zone as the day, short month and 12-hour time with
 * AM or PM, formatted with the app's custom culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                DateTime UtcDate;
                if (value is DateTime)
                {
                    // A DateTime is taken as given. Its Kind is then forced to Utc, so it is read
                    // as UTC whatever Kind it carried.
                    UtcDate = (DateTime)value;
                }
                else if (!DateTime.TryParse(System.Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out UtcDate))
                {
                    // A string without an offset is assumed to be UTC, and one with an offset is
                    // shifted to UTC. Text that doesn't parse is shown as received.
                    return value;
                }
                // For example, 14:30 UTC on a device two hours ahead shows as 04:30 PM. The month
                // name and AM/PM text come from App.CustCultureInfo.
                return DateTime.SpecifyKind(UtcDate, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM, hh:mm tt", App.CustCultureInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UTCDateTimeToDeviceDateTimeConverterClubMTT-Convert " + ex.Message);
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
