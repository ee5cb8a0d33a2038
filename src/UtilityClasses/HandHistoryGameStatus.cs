/*
 * Turns a hand history game status into the label of its betting round. The status is compared as
 * trimmed text, so the number 2 and the string " 2 " both give "Turn". Statuses 0 and 4 go through
 * the app's translation lookup, while 1 to 3 stay fixed English words.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The round name of a hand history game status: 0 pre-flop, 1 flop, 2 turn, 3 river, 4 result.
    /// </summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToString turns a null status into an empty string. That matches no case
                // and falls through to returning the input unchanged, as does any other status
                // such as 5.
                switch (System.Convert.ToString(value)?.Trim())
                {
                    case "0": return App.translateExtension.TranslateTextValue("lblPreFlop");
                    case "1": return "Flop";
                    case "2": return "Turn";
                    case "3": return "River";
                    case "4": return App.translateExtension.TranslateTextValue("lblWinner");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryGameStatus-Convert " + ex.Message);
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
