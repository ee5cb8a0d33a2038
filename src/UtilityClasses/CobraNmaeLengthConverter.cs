/*
 * Cuts a name to a maximum length, marking the cut with "..". The limit is the converter
 * parameter, or 10 when none is given.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class CobraNmaeLengthConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Name = System.Convert.ToString(value) ?? string.Empty;
                int MaxLength = parameter == null ? 10 : System.Convert.ToInt32(parameter);
                // With the default limit, "ABCDEFGHIJKL" (12 characters) becomes "ABCDEFGHIJ..",
                // and a name of exactly 10 stays whole. A negative parameter makes Substring
                // throw, so the value is returned as it was.
                return Name.Length > MaxLength ? Name.Substring(0, MaxLength) + ".." : Name;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraNmaeLengthConverter-Convert " + ex.Message);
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
