using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    /// <summary>
    /// An image that plays the emoji animation named by EmojiFilePath while Animate is true (the head's renderer plays it).
    /// </summary>
    public class AnimatedImage : Image
    {
        public static readonly BindableProperty AnimateProperty = BindableProperty.Create(nameof(Animate), typeof(bool), typeof(AnimatedImage), false);

        public bool Animate
        {
            get => (bool)GetValue(AnimateProperty);
            set => SetValue(AnimateProperty, value);
        }

        public static readonly BindableProperty EmojiFilePathProperty = BindableProperty.Create(nameof(EmojiFilePath), typeof(string), typeof(AnimatedImage), string.Empty);

        public string EmojiFilePath
        {
            get => (string)GetValue(EmojiFilePathProperty);
            set => SetValue(EmojiFilePathProperty, value);
        }
    }
}
