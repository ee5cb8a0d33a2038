/*
 * Removes every bracketed tag from chat text before display. Values that are not strings, and
 * empty strings, pass through unchanged.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class ChatMessageTextConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Text = value as string;
                if (!string.IsNullOrEmpty(Text))
                {
                    // The lazy .*? ends each match at the first ']', so "[12:30] hi [x]" loses
                    // both tags and, after Trim, shows "hi". The words between the two tags are
                    // kept.
                    return Regex.Replace(Text, @"\[(.*?)\]", string.Empty).Trim();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatMessageTextConverter-Convert " + ex.Message);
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
