// Stand-in for ProgressRingControl.Forms.Plugin: ProgressRing, a ProgressBar shown as a ring (colours and thickness kept, not drawn).
using Xamarin.Forms;

namespace ProgressRingControl.Forms.Plugin
{
    public class ProgressRing : ProgressBar
    {
        public static readonly BindableProperty RingThicknessProperty =
            BindableProperty.Create(nameof(RingThickness), typeof(double), typeof(ProgressRing), 5.0);

        public static readonly BindableProperty RingProgressColorProperty =
            BindableProperty.Create(nameof(RingProgressColor), typeof(Color), typeof(ProgressRing), Color.Default);

        public static readonly BindableProperty RingBaseColorProperty =
            BindableProperty.Create(nameof(RingBaseColor), typeof(Color), typeof(ProgressRing), Color.Default);

        public double RingThickness
        {
            get => (double)GetValue(RingThicknessProperty);
            set => SetValue(RingThicknessProperty, value);
        }

        public Color RingProgressColor
        {
            get => (Color)GetValue(RingProgressColorProperty);
            set => SetValue(RingProgressColorProperty, value);
        }

        public Color RingBaseColor
        {
            get => (Color)GetValue(RingBaseColorProperty);
            set => SetValue(RingBaseColorProperty, value);
        }
    }
}

namespace ProgressRingControl
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class ProgressRingControlNamespacePlaceholder { }
}

// No namespace ProgressRing.Forms.Plugin(.Controls) here: a top-level namespace "ProgressRing" would hide the ProgressRing
// type wherever ProgressRingControl.Forms.Plugin is imported (CS0118); the file importing it uses nothing of it.
