/*
 * Maps a game id to a short game type code, then to the icon stored in
 * AnimationCLS.ShowGameTypeDict for that code. GetShowGameType is public and static, so the
 * background converter uses the same mapping.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string ShowGameType = GetShowGameType(System.Convert.ToString(value));
                // Codes missing from the dictionary fall back to the "NLH" entry. If that entry is
                // missing too, the lookup throws and the raw value is returned.
                return AnimationCLS.ShowGameTypeDict.ContainsKey(ShowGameType) ? AnimationCLS.ShowGameTypeDict[ShowGameType] : AnimationCLS.ShowGameTypeDict["NLH"];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameIDToGameTypeIconConverter-Convert " + ex.Message);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Ids are compared as trimmed text, so " 14 " gives "PLO4", and null becomes "" and gives
        /// "NLH". Each pair of ids listed together shares one code.
        /// </summary>
        public static string GetShowGameType(string GameID)
        {
            switch ((GameID ?? string.Empty).Trim())
            {
                case "2":
                case "14":
                    return "PLO4";
                case "3":
                    return "HILO";
                case "8":
                case "10":
                    return "IconSNG";
                case "9":
                case "11":
                    return "MTT";
                case "18":
                case "19":
                    return "PLO5";
                case "23":
                case "24":
                    return "PLO6";
                case "25":
                case "26":
                    return "PLO7";
                case "27":
                    return "COBRA";
                // Every id not listed above, including "1", lands here.
                default:
                    return "NLH";
            }
        }
    }
}
