// Stand-in for RoundedBoxView.Forms.Plugin: RoundedBoxView, a BoxView with a border (kept, not drawn).
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    /// <summary>CornerRadius (and CornerRadiusProperty) is BoxView's own: the code sets it from numbers (CornerRadius = 1,
    /// SetValue(CornerRadiusProperty, 2d), XAML "10"), which become a uniform CornerRadius. Declaring a second one here
    /// would make the name ambiguous to reflection (Type.GetProperty) for the XAML loader.</summary>
    public class RoundedBoxView : BoxView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Transparent);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(RoundedBoxView), 0);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
    }
}

namespace RoundedBoxView.Forms.Plugin.Droid
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class RoundedBoxViewDroidNamespacePlaceholder { }
}
