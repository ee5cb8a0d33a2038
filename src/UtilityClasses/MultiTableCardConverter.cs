/*
 * Decides whether a card slot holds a real card. Any non-blank card text counts unless it contains
 * "blank" in any letter case.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class MultiTableCardConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Card = System.Convert.ToString(value);
                // Lower-casing with the invariant culture makes "Card_BLANK.png" and "blank" both
                // count as empty slots. Null or whitespace also gives false.
                return !string.IsNullOrWhiteSpace(Card) && !Card.ToLowerInvariant().Contains("blank");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiTableCardConverter-Convert " + ex.Message);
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
