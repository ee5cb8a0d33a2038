/*
 * Maps the game type text in the binding value to its entry in AnimationCLS.ShowGameTypeDict. If
 * the lookup throws, as it does for an unknown key, the "NLH" entry is returned instead, and
 * ConvertBack always returns that entry.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    internal class ConverterDict2Img : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return AnimationCLS.ShowGameTypeDict[System.Convert.ToString(value)];
            }
            catch(Exception ex)
            {
                return AnimationCLS.ShowGameTypeDict["NLH"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AnimationCLS.ShowGameTypeDict["NLH"];
        }
        #endregion
    }
}
