using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// true when the player of a hand history row showed his cards at the showdown (SHOW or WINNER).
    /// </summary>
    public class ShowdownView : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Action = System.Convert.ToString(value)?.Trim().ToUpperInvariant();
                return Action == "SHOW" || Action == "WINNER";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowdownView-Convert " + ex.Message);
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
