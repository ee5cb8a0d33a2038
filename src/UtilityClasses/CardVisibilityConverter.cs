/*
 * Reports whether a bound string contains an opening square bracket, giving a boolean for a
 * visibility binding; the reverse conversion returns its input as is.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class CardVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var input = value as string;
            if (input != null)
            {
                // Check if the input contains "[" - indicating the presence of cards
                return input.Contains("[");
            }
            // Null and non-string values fall through to false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
        public CardVisibilityConverter()
        {
        }
    }
}
