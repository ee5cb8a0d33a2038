/*
 * Resolves text keys through the AppResources resource manager using App.MultiLangCultureInfo,
 * from XAML via the Text content property or from code via TranslateTextValue. Null or empty keys
 * give an empty string, and keys with no resource are returned unchanged.
 */
using System;
using BraroDex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.LanguageHelpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return TranslateTextValue(Text);
        }

        public string TranslateTextValue(string key)
        {
            if (string.IsNullOrEmpty(key))
                return "";
            return AppResources.ResourceManager.GetString(key, App.MultiLangCultureInfo) ?? key;
        }
    }
}
