using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The name colour of a tournament player from his chips: white while he has chips, grey once he is out.
    /// </summary>
    public class TourneyPlayerTextColor : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0 ? Color.White : Color.FromHex("#ADAFAE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyPlayerTextColor-Convert " + ex.Message);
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
