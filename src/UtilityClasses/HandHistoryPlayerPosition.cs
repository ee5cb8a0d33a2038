/*
 * Maps a seat position code to a bundled image whose file name is built from the code, and returns
 * null for blank input so no image shows.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The seat position image of a hand history row (D, SB, BB ...).
    /// </summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Position = System.Convert.ToString(value)?.Trim();
                if (!string.IsNullOrEmpty(Position))
                {
                    // Upper-casing with the invariant culture keeps the file name the same
                    // whatever the device language, so " sb" becomes HHPosition_SB.png. Whether
                    // the file exists is not checked here.
                    return ImageSource.FromFile("HHPosition_" + Position.ToUpperInvariant() + ".png");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryPlayerPosition-Convert " + ex.Message);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
