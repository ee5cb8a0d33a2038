// Stand-in for Xamarin.RangeSlider: RangeSlider, a two-thumb slider; the phone moves a thumb through the Send...ValueChanged hooks.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty StepValueProperty =
            BindableProperty.Create(nameof(StepValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty StepValueContinuouslyProperty =
            BindableProperty.Create(nameof(StepValueContinuously), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MinThumbHiddenProperty =
            BindableProperty.Create(nameof(MinThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MaxThumbHiddenProperty =
            BindableProperty.Create(nameof(MaxThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MinThumbTextHiddenProperty =
            BindableProperty.Create(nameof(MinThumbTextHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MaxThumbTextHiddenProperty =
            BindableProperty.Create(nameof(MaxThumbTextHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty ShowTextAboveThumbsProperty =
            BindableProperty.Create(nameof(ShowTextAboveThumbs), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty BarHeightProperty =
            BindableProperty.Create(nameof(BarHeight), typeof(int), typeof(RangeSlider), 0);

        public float MinimumValue { get => (float)GetValue(MinimumValueProperty); set => SetValue(MinimumValueProperty, value); }
        public float MaximumValue { get => (float)GetValue(MaximumValueProperty); set => SetValue(MaximumValueProperty, value); }
        public float LowerValue { get => (float)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public float UpperValue { get => (float)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }
        public float StepValue { get => (float)GetValue(StepValueProperty); set => SetValue(StepValueProperty, value); }
        public bool StepValueContinuously { get => (bool)GetValue(StepValueContinuouslyProperty); set => SetValue(StepValueContinuouslyProperty, value); }
        public bool MinThumbHidden { get => (bool)GetValue(MinThumbHiddenProperty); set => SetValue(MinThumbHiddenProperty, value); }
        public bool MaxThumbHidden { get => (bool)GetValue(MaxThumbHiddenProperty); set => SetValue(MaxThumbHiddenProperty, value); }
        public bool MinThumbTextHidden { get => (bool)GetValue(MinThumbTextHiddenProperty); set => SetValue(MinThumbTextHiddenProperty, value); }
        public bool MaxThumbTextHidden { get => (bool)GetValue(MaxThumbTextHiddenProperty); set => SetValue(MaxThumbTextHiddenProperty, value); }
        public bool ShowTextAboveThumbs { get => (bool)GetValue(ShowTextAboveThumbsProperty); set => SetValue(ShowTextAboveThumbsProperty, value); }
        public int BarHeight { get => (int)GetValue(BarHeightProperty); set => SetValue(BarHeightProperty, value); }

        /// <summary>Raised when the user lets go of a thumb (not when the code sets a value).</summary>
        public event EventHandler LowerValueChanged;
        public event EventHandler UpperValueChanged;

        /// <summary>Host hook: the user drags the lower thumb to value (kept on a step, within the range, not above the upper thumb).</summary>
        public void SendLowerValueChanged(float value)
        {
            LowerValue = Math.Min(Fit(value), Fit(UpperValue));
            LowerValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host hook: the user drags the upper thumb to value (kept on a step, within the range, not below a shown lower thumb).</summary>
        public void SendUpperValueChanged(float value)
        {
            UpperValue = MinThumbHidden ? Fit(value) : Math.Max(Fit(value), Fit(LowerValue));
            UpperValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host hook: the user drags the thumb the app listens to (the upper one when it has a handler, else the lower one).</summary>
        public void SendValueChanged(float value)
        {
            // When neither event has a handler, the upper thumb moves.
            if (UpperValueChanged != null || LowerValueChanged == null) SendUpperValueChanged(value);
            else SendLowerValueChanged(value);
        }

        /// <summary>
        /// Take MinimumValue 0, MaximumValue 100 and StepValue 5: a value of 12 becomes 0 +
        /// Math.Round(2.4) * 5 = 10. A value of 12.5 also gives 10, because Math.Round rounds 2.5
        /// to the even 2. If MaximumValue is below MinimumValue, the range collapses and every
        /// value gives MinimumValue.
        /// </summary>
        float Fit(float value)
        {
            float min = MinimumValue, max = Math.Max(MinimumValue, MaximumValue);
            if (value >= max) return max;
            if (StepValue > 0) value = min + (float)Math.Round((value - min) / StepValue) * StepValue;
            return Math.Clamp(value, min, max);
        }
    }
}
