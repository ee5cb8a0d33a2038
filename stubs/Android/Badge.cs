// Stand-in for Plugin.Badge (its Droid view, which lives with the Android members here): BadgeView and BadgePosition.
namespace Plugin.Badge.Droid
{
    /// <summary>The native badge drawn on a tab; here it only keeps what it was given.</summary>
    public class BadgeView : global::Android.Views.View
    {
        public string Text { get; set; }
        public global::Android.Graphics.Color BadgeColor { get; set; }
        public global::Android.Graphics.Color TextColor { get; set; }
        public global::Android.Graphics.Typeface Typeface { get; set; }
        public Plugin.Badge.Abstractions.BadgePosition Postion { get; set; }
        public float MarginLeft { get; private set; }
        public float MarginTop { get; private set; }
        public float MarginRight { get; private set; }
        public float MarginBottom { get; private set; }

        public void SetMargins(float left, float top, float right, float bottom)
        {
            MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
        }
    }
}
