/*
 * Turns a tournament status into the file name of its status image, choosing the Spanish variant
 * when the app language is "es".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Status = System.Convert.ToString(value);
                if (string.IsNullOrWhiteSpace(Status))
                {
                    // A blank or null status gives null, so no image shows.
                    return null;
                }
                // Only plain spaces are removed: "Late Reg" becomes TourneyStatus_LateReg.png, or
                // TourneyStatus_LateReg_es.png in Spanish. The name is returned as text for the
                // image source to resolve.
                return "TourneyStatus_" + Status.Replace(" ", string.Empty) + (SettingsImplementationChanges.Lang == "es" ? "_es" : string.Empty) + ".png";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentsStatusConverterTournament-Convert " + ex.Message);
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
