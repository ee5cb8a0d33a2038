/*
 * Formats numbers with ModCommon.ToKMB for one-way display, converting each side of a
 * slash-separated value separately; ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class BigNumberToKMBConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null or blank input shows as an empty string.
                if (value == null || string.IsNullOrWhiteSpace(System.Convert.ToString(value)))
                {
                    return string.Empty;
                }
                // Each part between slashes is parsed with the invariant culture, so "500/1000"
                // gives ToKMB(500) and ToKMB(1000) joined by a slash; any non-numeric part throws.
                string[] Parts = System.Convert.ToString(value, CultureInfo.InvariantCulture).Split('/');
                for (int i = 0; i < Parts.Length; i++)
                    Parts[i] = ModCommon.ToKMB(System.Convert.ToDouble(Parts[i], CultureInfo.InvariantCulture));
                return string.Join("/", Parts);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BigNumberToKMBConverter-Convert " + ex.Message);
            }
            // On a parse failure the exception is logged and the original value is shown
            // unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
