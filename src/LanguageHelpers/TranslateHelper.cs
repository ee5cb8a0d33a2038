/*
 * Adds a string extension that translates the string, used as its key.
 */
namespace BraroDex.LanguageHelpers
{
    public static class TranslateHelper
    {
        public static string Translate(this string key)
        {
            return Localize.GetValue(key);
        }
    }
}
