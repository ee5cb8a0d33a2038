/*
 * Editor with two bindable flags, IsChatBoxEditor and IsShowBGChat, both false by default; nothing
 * in this class reads them, so any effect comes from whatever consumes the properties.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeEditor : Editor
    {
        /// <summary>
        /// Both are ordinary bindable properties, so XAML styles and bindings can set them.
        /// </summary>
        public static readonly BindableProperty IsChatBoxEditorProperty = BindableProperty.Create(nameof(IsChatBoxEditor), typeof(bool), typeof(NativeEditor), false);
        public static readonly BindableProperty IsShowBGChatProperty = BindableProperty.Create(nameof(IsShowBGChat), typeof(bool), typeof(NativeEditor), false);

        public bool IsChatBoxEditor
        {
            get => (bool)GetValue(IsChatBoxEditorProperty);
            set => SetValue(IsChatBoxEditorProperty, value);
        }

        public bool IsShowBGChat
        {
            get => (bool)GetValue(IsShowBGChatProperty);
            set => SetValue(IsShowBGChatProperty, value);
        }
    }
}
