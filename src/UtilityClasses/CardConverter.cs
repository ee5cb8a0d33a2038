/*
 * Turns a card, given as a deck index or as rank-plus-suit text, into whatever
 * ModCommon.GetDeckCard returns for its index. Blank input gives null, and input that cannot be
 * read passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class CardConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Card = System.Convert.ToString(value)?.Trim();
                if (string.IsNullOrEmpty(Card))
                {
                    return null;
                }
                int CardNo;
                // Plain numbers go straight to GetDeckCard without any range check here.
                if (int.TryParse(Card, out CardNo))
                {
                    return ModCommon.GetDeckCard(CardNo);
                }
                // The rank is every character but the last, indexed from 0 for "2" to 12 for "A".
                // A one-character card leaves an empty rank, which gives -1.
                int Rank = Array.IndexOf(new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" }, Card.Substring(0, Card.Length - 1).ToUpperInvariant());
                int Suit = "CDHS".IndexOf(char.ToUpperInvariant(Card[Card.Length - 1]));
                if (Rank >= 0 && Suit >= 0)
                {
                    // Suits C, D, H and S count 0 to 3, so the index is Suit * 13 + Rank. For
                    // example, "10H" gives 2 * 13 + 8 = 34, and "as" gives 3 * 13 + 12 = 51.
                    return ModCommon.GetDeckCard(Suit * 13 + Rank);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CardConverter-Convert " + ex.Message);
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
