/*
 * Masks an account number for display so that only its last four characters show; conversion back
 * is not supported, so bindings must be one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class AccountNumberConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string AccountNumber = System.Convert.ToString(value)?.Trim();
                // Null becomes empty, and numbers of four characters or fewer are returned trimmed
                // and unmasked.
                if (string.IsNullOrEmpty(AccountNumber) || AccountNumber.Length <= 4)
                {
                    return AccountNumber;
                }
                // For example, "123456789" has nine characters, so five X's precede the last four:
                // "XXXXX6789".
                return new string('X', AccountNumber.Length - 4) + AccountNumber.Substring(AccountNumber.Length - 4);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AccountNumberConverter-Convert " + ex.Message);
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
