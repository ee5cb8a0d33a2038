// Stand-in for Xamarin.Forms.Platform.Android: Color.ToAndroid() and Font.ToTypeface().
namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) => color.IsDefault
            ? new global::Android.Graphics.Color(0, 0, 0, 0)
            : new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
    }

    public static class FontExtensions
    {
        /// <summary>
        /// Stores the family name and bold and italic flags as given, whereas Xamarin.Forms also
        /// resolves font files and the default font.
        /// </summary>
        public static global::Android.Graphics.Typeface ToTypeface(this Font font) =>
            new global::Android.Graphics.Typeface(font.FontFamily, (font.FontAttributes & FontAttributes.Bold) != 0, (font.FontAttributes & FontAttributes.Italic) != 0);
    }
}
