/*
 * Chooses the star image name for one star of a rating display. The binding value is the rating
 * and the converter parameter is this star's position, so a rating of 4 gives "star_orange" at
 * position 3 and "star_grey" at position 5.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    class ClubRatingsImageConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int ClubRatings = System.Convert.ToInt32(value);
            if (System.Convert.ToInt32(parameter) <= ClubRatings)
            {
                return "star_orange";
            }
            else
                return "star_grey";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "star_grey";
        }
        #endregion
    }
}
