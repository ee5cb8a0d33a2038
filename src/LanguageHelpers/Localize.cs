/*
 * Translates a key by creating a new TranslateExtension on every call.
 */
namespace BraroDex.LanguageHelpers
{
    public static class Localize
    {
        public static string GetValue(string key)
        {
            return new TranslateExtension().TranslateTextValue(key);
        }
    }
}
