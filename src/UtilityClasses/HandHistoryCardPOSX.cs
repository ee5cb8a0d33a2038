using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The X offset of hand card ConverterParameter (1..7) of the last hand for the game (value = game id): Hold em cards 1 and 4, Omaha cards 1 to 7 side by side.
    /// </summary>
    public class HandHistoryCardPOSX : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int CardIndex = System.Convert.ToInt32(parameter);
                string GameId = System.Convert.ToString(value)?.Trim();
                bool IsHoldem = GameId == "1" || GameId == "8" || GameId == "9" || GameId == "13";
                if (IsHoldem)
                {
                    return CardIndex == 4 ? 50d : 0d;
                }
                return (CardIndex - 1) * 30d;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryCardPOSX-Convert " + ex.Message);
            }
            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
