/*
 * Wraps a green ProgressBar and drives it from two bindable values, MaxValue and ProgressValue; a
 * change to either recomputes the bar's fraction.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeProgressbar : ContentView
    {
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(NativeProgressbar), 1d, propertyChanged: (bindable, oldValue, newValue) => ((NativeProgressbar)bindable).UpdateProgress());
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(NativeProgressbar), 0d, propertyChanged: (bindable, oldValue, newValue) => ((NativeProgressbar)bindable).UpdateProgress());

        /// <summary>
        /// Built once in the constructor and updated in place, never replaced.
        /// </summary>
        private readonly ProgressBar objProgressBar;

        public NativeProgressbar()
        {
            objProgressBar = new ProgressBar { ProgressColor = Color.FromHex("#2ECC71"), VerticalOptions = LayoutOptions.Center };
            Content = objProgressBar;
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        private void UpdateProgress()
        {
            // The fraction is clamped to 0..1: ProgressValue 30 of MaxValue 120 gives 0.25, and
            // 150 of 120 gives 1. Negative values give 0, and a MaxValue of zero or less gives 0
            // instead of dividing.
            objProgressBar.Progress = MaxValue > 0 ? System.Math.Min(System.Math.Max(ProgressValue / MaxValue, 0), 1) : 0;
        }
    }
}
