/*
 * Label with a bindable CustomeFontName string, empty by default; the class stores the value but
 * does nothing with it itself.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeLabel : Label
    {
        public static readonly BindableProperty CustomeFontNameProperty = BindableProperty.Create(nameof(CustomeFontName), typeof(string), typeof(NativeLabel), string.Empty);

        public string CustomeFontName
        {
            get => (string)GetValue(CustomeFontNameProperty);
            set => SetValue(CustomeFontNameProperty, value);
        }
    }
}
