/*
 * Pulls the first bracketed list out of a bound string and turns it into an observable collection
 * of card strings. The constructor fills a lookup from short codes to ModCommon.GetDeckCard
 * results for indices 0 to 51: clubs first, then diamonds, hearts and spades, each suit running
 * from 2 up to ace. Convert splits the bracket contents on commas, trims them and drops empty
 * entries. It swaps known codes for their mapped value and keeps unknown codes verbatim. Caught
 * exceptions are logged, and both failures and input without brackets yield an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace BraroDex.UtilityClasses
{
    public class StringToCardListConverter : IValueConverter
    {
        /// <summary>
        /// Filled once per instance in the constructor and only read afterwards; keys use the
        /// default case-sensitive comparer, so "2c" stays unmapped.
        /// </summary>
        private readonly Dictionary<string, string> cardMappings;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var input = value as string;
                if (!string.IsNullOrEmpty(input))
                {
                    // The lazy quantifier stops at the first closing bracket and only the first
                    // match is used, so "x [2C, AH] y [KS]" yields the contents "2C, AH".
                    var regex = new Regex(@"\[(.*?)\]");
                    var match = regex.Match(input);
                    if (match.Success)
                    {
                        var cardsString = match.Groups[1].Value;
                        // For "2C, ,QX" the split gives "2C", " " and "QX"; trimming and filtering
                        // leaves "2C" and "QX", which become GetDeckCard(0) and "QX".
                        var cards = cardsString.Split(',').Select(c => c.Trim())
                                               .Where(c => !string.IsNullOrEmpty(c))
                                               .Select(c => cardMappings.ContainsKey(c) ? cardMappings[c] : c).ToList();
                        return new ObservableCollection<string>(cards);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StringToCardListConverter  [INNER] :" + ex.Message + ex.StackTrace);
            }

            return new ObservableCollection<string>(); // Return an empty collection if parsing fails
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a fresh empty collection whatever the input, so no string is rebuilt.
            return new ObservableCollection<string>();
        }
        public StringToCardListConverter()
        {
            // Initialize dictionary to map card short codes to deck cards
            cardMappings = new Dictionary<string, string>
            {
                /* Clubs */
                { "2C", ModCommon.GetDeckCard( 0) }, { "3C", ModCommon.GetDeckCard( 1) }, { "4C", ModCommon.GetDeckCard( 2) }, { "5C", ModCommon.GetDeckCard( 3) }, { "6C", ModCommon.GetDeckCard( 4) }, { "7C", ModCommon.GetDeckCard( 5) }, { "8C", ModCommon.GetDeckCard( 6) }, { "9C", ModCommon.GetDeckCard( 7) }, { "10C", ModCommon.GetDeckCard( 8) }, { "JC", ModCommon.GetDeckCard( 9) }, { "QC", ModCommon.GetDeckCard( 10) }, { "KC", ModCommon.GetDeckCard( 11) }, { "AC", ModCommon.GetDeckCard( 12) },
                /* Diamonds */
                { "2D", ModCommon.GetDeckCard( 13) }, { "3D", ModCommon.GetDeckCard( 14) }, { "4D", ModCommon.GetDeckCard( 15) }, { "5D", ModCommon.GetDeckCard( 16) }, { "6D", ModCommon.GetDeckCard( 17) }, { "7D", ModCommon.GetDeckCard( 18) }, { "8D", ModCommon.GetDeckCard( 19) }, { "9D", ModCommon.GetDeckCard( 20) }, { "10D", ModCommon.GetDeckCard( 21) }, { "JD", ModCommon.GetDeckCard( 22) }, { "QD", ModCommon.GetDeckCard( 23) }, { "KD", ModCommon.GetDeckCard( 24) }, { "AD", ModCommon.GetDeckCard( 25) },

                /* Hearts */
                { "2H", ModCommon.GetDeckCard( 26) }, { "3H", ModCommon.GetDeckCard( 27) }, { "4H", ModCommon.GetDeckCard( 28) }, { "5H", ModCommon.GetDeckCard( 29) }, { "6H", ModCommon.GetDeckCard( 30) }, { "7H", ModCommon.GetDeckCard( 31) }, { "8H", ModCommon.GetDeckCard( 32) }, { "9H", ModCommon.GetDeckCard( 33) }, { "10H", ModCommon.GetDeckCard( 34) }, { "JH", ModCommon.GetDeckCard( 35) }, { "QH", ModCommon.GetDeckCard( 36) }, { "KH", ModCommon.GetDeckCard( 37) }, { "AH", ModCommon.GetDeckCard( 38) },

                /* Spades */
                { "2S", ModCommon.GetDeckCard( 39) }, { "3S", ModCommon.GetDeckCard( 40) }, { "4S", ModCommon.GetDeckCard( 41) }, { "5S", ModCommon.GetDeckCard( 42) }, { "6S", ModCommon.GetDeckCard( 43) }, { "7S", ModCommon.GetDeckCard( 44) }, { "8S", ModCommon.GetDeckCard( 45) }, { "9S", ModCommon.GetDeckCard( 46) }, { "10S", ModCommon.GetDeckCard( 47) }, { "JS", ModCommon.GetDeckCard( 48) }, { "QS", ModCommon.GetDeckCard( 49) }, { "KS", ModCommon.GetDeckCard( 50) }, { "AS", ModCommon.GetDeckCard( 51) }
            };
        }
    }
}
