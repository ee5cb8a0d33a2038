/*
 * Xamarin.Forms binding converters that turn bound values into booleans, an opacity or an image
 * name. Most render value and parameter as text with System.Convert.ToString, which turns null
 * into an empty string, and then test containment or emptiness; the opacity converter maps a bool
 * instead. None of them converts back: each ConvertBack returns a fixed value, except the VIP
 * image converter, which passes its value through.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// True when the parameter text contains the bound value's text. For example, parameter
    /// "Fold,Call" with value "Call" gives true, while value "Raise" gives false. A null or empty
    /// value always gives true, since every string contains the empty string.
    /// </summary>
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string parameterString = System.Convert.ToString(parameter);
                string stringValue = System.Convert.ToString(value);
                return parameterString.Contains(stringValue);
            }
            catch (Exception ex)
            {
                // Any exception maps to false, the same result as a non-match.
                return false;
            }
        }

        /// <summary>
        /// In a two-way binding the source would receive false, whatever the target holds.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Don't throw an exception when trying to convert back
            return false;
        }
    }

    /// <summary>
    /// Reverses the containment test: true when the value text contains the parameter text, for
    /// example value "Fold,Call" with parameter "Call". A missing parameter becomes an empty
    /// string, which every value contains, so the result is then true.
    /// </summary>
    public class StringToBooleanConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string parameterString = System.Convert.ToString(parameter);
                string stringValue = System.Convert.ToString(value);
                return stringValue.Contains(parameterString);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StringToBooleanConverter2[INNER] " + ex.Message + ex.StackTrace);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Don't throw an exception when trying to convert back
            ModCommon.TraceLog("Error StringToBooleanConverter2");
            return false;
        }
    }

    /// <summary>
    /// Same test as StringToBooleanConverter2, but both the failure fallback and ConvertBack return
    /// true instead of false.
    /// </summary>
    public class ActionButtonVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string parameterString = System.Convert.ToString(parameter);
                string stringValue = System.Convert.ToString(value);
                return stringValue.Contains(parameterString);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActionButtonVisibleConverter[INNER] " + ex.Message + ex.StackTrace);
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Don't throw an exception when trying to convert back
            ModCommon.TraceLog("Error ActionButtonVisibleConverter");
            return true;
        }
    }

    public class ActionButtonOpacityConverter : IValueConverter
    {
       
            /// <summary>
            /// Returns boxed doubles: true gives 1.0, while false, null or any non-bool value gives
            /// 0.5.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            try
            {
                if (value is bool)
                {
                    bool booleanValue = (bool)value;
                    return booleanValue ? 1.0 : 0.5;
                }
                // Default fallback
                return 0.5;
            }
            catch(Exception ex)
            {
                return 0.5;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return 0.5;
        }
    }


    /// <summary>
    /// True only when the value's text is null or empty; StringToBooleanConverterWithDraw below
    /// returns the opposite for every input.
    /// </summary>
    public class StringToBooleanConverterCareer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Don't throw an exception when trying to convert back
            return false;
        }
    }
    public class StringToBooleanConverterWithDraw : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Don't throw an exception when trying to convert back
            return false;
        }
    }

    /// <summary>
    /// Falls back to the name "SilverCard" when the value is null or renders as empty text; any
    /// other value is returned as its string form.
    /// </summary>
    public class SetDefaultVIPImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string data = System.Convert.ToString(value);
            if (string.IsNullOrEmpty(data))
                return "SilverCard";
            return data;
        }

        /// <summary>
        /// Returns the target value unchanged, so a two-way binding writes back what it received
        /// rather than the "SilverCard" fallback's source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
