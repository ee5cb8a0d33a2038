/*
 * Exposes the lower thumb as a fraction from 0 to 1, and clamps assigned values to that range. For
 * example, 0.5 on a range of 10 to 30 gives 20.
 */
using Xamarin.RangeSlider.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTRangeSliderCommon : RangeSlider
    {
        public double NormalizedValue
        {
            get => MaximumValue > MinimumValue ? (LowerValue - MinimumValue) / (MaximumValue - MinimumValue) : 0;
            set => LowerValue = MinimumValue + (float)(System.Math.Min(System.Math.Max(value, 0), 1) * (MaximumValue - MinimumValue));
        }
    }
}
