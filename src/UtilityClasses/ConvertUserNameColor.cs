/*
 * Colors a player name with a fixed highlight when it equals the logged-in user's UserEmail, and
 * white otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class ConvertUserNameColor : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string PlayerName = System.Convert.ToString(value)?.Trim();
                // The match is exact and case-sensitive, and only the bound value is trimmed. With
                // no user view model the right side is null, so every name stays white.
                return !string.IsNullOrEmpty(PlayerName) && PlayerName == App.objMainUserViewModel?.UserEmail ? Color.FromHex("#FFD700") : Color.White;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConvertUserNameColor-Convert " + ex.Message);
            }
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
