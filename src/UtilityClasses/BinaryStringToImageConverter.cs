/*
 * Turns base64 text, with or without a prefix ending in a comma, into an image source for
 * bindings. Blank input and any decoding error both give null, so the bound image shows nothing.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class BinaryStringToImageConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string Base64 = System.Convert.ToString(value);
                if (string.IsNullOrWhiteSpace(Base64))
                {
                    return null;
                }
                // Everything up to the first comma is dropped. With no comma, IndexOf gives -1 and
                // Substring(0) keeps the whole string. Bad base64 throws FormatException, and the
                // catch below handles it.
                byte[] ImageBytes = System.Convert.FromBase64String(Base64.Substring(Base64.IndexOf(",", StringComparison.Ordinal) + 1));
                // The factory makes a new stream over the same bytes on each call, so the source
                // can be read more than once.
                return ImageSource.FromStream(() => new System.IO.MemoryStream(ImageBytes));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BinaryStringToImageConverter-Convert " + ex.Message);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
