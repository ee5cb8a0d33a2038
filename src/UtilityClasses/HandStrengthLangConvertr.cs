/*
 * Translates a hand strength text through the app's translation lookup, using the trimmed text as
 * the lookup key.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class HandStrengthLangConvertr : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string HandStrength = System.Convert.ToString(value);
                // A blank or null strength gives an empty string instead of a lookup, so the label
                // stays empty.
                if (string.IsNullOrWhiteSpace(HandStrength))
                {
                    return string.Empty;
                }
                return App.translateExtension.TranslateTextValue(HandStrength.Trim());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandStrengthLangConvertr-Convert " + ex.Message);
            }
            // Reached only after a failed lookup, which is logged; the original value is then
            // shown untranslated.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
