using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// true when a hand history row's ActionValues is a text (the hand strength), not a list of card numbers.
    /// </summary>
    public class HandHistoryHandStrength : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string[] Values = System.Convert.ToString(value)?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
                return Values.Length > 0 && Values.Any(v => !int.TryParse(v, out int CardNo));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryHandStrength-Convert " + ex.Message);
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
