/*
 * Reports whether a space-separated card list holds a usable card number at the position given as
 * ConverterParameter, so a card slot can be shown or hidden.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// true when the hand's WinnerCards hold a card at position ConverterParameter.
    /// </summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string[] Cards = System.Convert.ToString(value)?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
                // A null parameter converts to 0, which checks the first card. A parameter that
                // isn't a number throws, is logged and gives false.
                int Index = System.Convert.ToInt32(parameter);
                // For "12 40 7", positions 0 to 2 give true and position 3 gives false. An entry
                // such as "x" or "-1" also gives false.
                return Index < Cards.Length && int.TryParse(Cards[Index], out int CardNo) && CardNo >= 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandVisualizerWinCardsVisibility-Convert " + ex.Message);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
