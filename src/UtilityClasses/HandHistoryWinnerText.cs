/*
 * Picks the text colour of a hand history row from its action. The trimmed, upper-cased words
 * WINNER and WIN get the highlight colour; anything else, including null input, stays white.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The text colour of a hand history row: gold for the winner, white for the others.
    /// </summary>
    public class HandHistoryWinnerText : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Action = System.Convert.ToString(value)?.Trim().ToUpperInvariant();
                // The comparison runs after upper-casing, so " winner" and "Win" are highlighted
                // too, while "WINS" is not.
                return Action == "WINNER" || Action == "WIN" ? Color.FromRgb(240, 200, 60) : Color.White;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryWinnerText-Convert " + ex.Message);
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
