// Stand-in for Plugin.Badge (Abstractions): TabBadge's attached badge properties, set by ActiveTablePage and read by the Droid BadgeViewExtensions and the phone.
using Xamarin.Forms;

namespace Plugin.Badge.Abstractions
{
    public enum BadgePosition { PositionTopRight, PositionTopLeft, PositionBottomRight, PositionBottomLeft, PositionCenter, PositionTopCenter, PositionBottomCenter, PositionLeftCenter, PositionRightCenter }

    /// <summary>
    /// This stub defines only the Get accessors; Plugin.Badge's TabBadge also has a static Set
    /// method for each attached property.
    /// </summary>
    public static class TabBadge
    {
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.CreateAttached("BadgeText", typeof(string), typeof(TabBadge), default(string));
        public static readonly BindableProperty BadgeColorProperty = BindableProperty.CreateAttached("BadgeColor", typeof(Color), typeof(TabBadge), Color.Default);
        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.CreateAttached("BadgeTextColor", typeof(Color), typeof(TabBadge), Color.Default);
        public static readonly BindableProperty BadgeFontProperty = BindableProperty.CreateAttached("BadgeFont", typeof(Font), typeof(TabBadge), Font.Default);
        public static readonly BindableProperty BadgePositionProperty = BindableProperty.CreateAttached("BadgePosition", typeof(BadgePosition), typeof(TabBadge), BadgePosition.PositionTopRight);
        public static readonly BindableProperty BadgeMarginProperty = BindableProperty.CreateAttached("BadgeMargin", typeof(Thickness), typeof(TabBadge), new Thickness(0));

        public static string GetBadgeText(BindableObject view) => (string)view.GetValue(BadgeTextProperty);
        public static Color GetBadgeColor(BindableObject view) => (Color)view.GetValue(BadgeColorProperty);
        public static Color GetBadgeTextColor(BindableObject view) => (Color)view.GetValue(BadgeTextColorProperty);
        public static Font GetBadgeFont(BindableObject view) => (Font)view.GetValue(BadgeFontProperty);
        public static BadgePosition GetBadgePosition(BindableObject view) => (BadgePosition)view.GetValue(BadgePositionProperty);
        public static Thickness GetBadgeMargin(BindableObject view) => (Thickness)view.GetValue(BadgeMarginProperty);
    }
}
