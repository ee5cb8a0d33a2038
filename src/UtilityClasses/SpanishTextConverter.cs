/*
 * Translates display text only when the app language setting is "es". In any other language the
 * text is shown as it came.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class SpanishTextConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Text = System.Convert.ToString(value);
                // A null value is already an empty string here, so it comes back empty. Text that
                // skips the lookup is returned untrimmed.
                if (string.IsNullOrWhiteSpace(Text) || SettingsImplementationChanges.Lang != "es")
                {
                    return Text;
                }
                // The lookup key is trimmed, so surrounding spaces don't cause a missed
                // translation.
                return App.translateExtension.TranslateTextValue(Text.Trim());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SpanishTextConverter-Convert " + ex.Message);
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
