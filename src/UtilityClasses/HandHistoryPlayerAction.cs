/*
 * Maps a hand history action word to a bundled image whose file name is built from the action, and
 * returns null for blank input so no image shows.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The action image of a hand history row (FOLD, CALL, CHECK, RAISE, BET, ALLIN, WINNER ...).
    /// </summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Action = System.Convert.ToString(value)?.Trim();
                if (!string.IsNullOrEmpty(Action))
                {
                    // Upper-casing with the invariant culture keeps the file name the same
                    // whatever the device language, so "call" becomes HHAction_CALL.png. Whether
                    // the file exists is not checked here.
                    return ImageSource.FromFile("HHAction_" + Action.ToUpperInvariant() + ".png");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryPlayerAction-Convert " + ex.Message);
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
