/*
 * Formats an amount for display under App.CustCultureInfo. App.CurrencySymbol and a space go in
 * front when a symbol is set, and null or blank input gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class CurrencyConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || string.IsNullOrWhiteSpace(System.Convert.ToString(value)))
                {
                    return string.Empty;
                }
                // The invariant culture reads strings with a dot as the decimal mark. Text that is
                // not a number throws, and the original value is shown unchanged.
                double Amount = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                // Whole amounts drop the decimals: 1500 uses "#,##0" and 1234.5 uses "#,##0.00".
                // The group and decimal marks come from the culture.
                string Text = Amount.ToString(Amount % 1 == 0 ? "#,##0" : "#,##0.00", App.CustCultureInfo);
                return string.IsNullOrEmpty(App.CurrencySymbol) ? Text : App.CurrencySymbol + " " + Text;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CurrencyConverter-Convert " + ex.Message);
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
