/*
 * Picks one winning card from a space-separated list of card numbers and returns the deck card
 * that ModCommon.GetDeckCard gives for it. It applies the same test as
 * HandVisualizerWinCardsVisibility, so an image is produced where that converter reports true,
 * unless the lookup throws.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The winning card at position ConverterParameter of the space-separated card numbers of a hand (WinnerCards) as a card image.
    /// </summary>
    public class HandVisualizerWinCards : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Repeated spaces are dropped, so "12  40 7" splits into three entries.
                string[] Cards = System.Convert.ToString(value)?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
                int Index = System.Convert.ToInt32(parameter);
                // With that list, parameter 2 yields card 7, while parameter 3 is past the end and
                // gives null. Non-numeric or negative entries also give null, and a negative
                // parameter throws on the index and ends in the catch.
                if (Index < Cards.Length && int.TryParse(Cards[Index], out int CardNo) && CardNo >= 0)
                {
                    return ModCommon.GetDeckCard(CardNo);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandVisualizerWinCards-Convert " + ex.Message);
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
