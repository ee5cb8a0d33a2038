// Stand-in for Rg.Plugins.Popup: ScaleAnimation and MoveAnimationOptions (the values the pages set; nothing moves on screen).
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// The library's IPopupAnimation declares Preparing, Disposing, Appearing and Disappearing, and
    /// its ScaleAnimation implements them; this stub's interface is empty, so these values are only
    /// stored.
    /// </summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        [System.ComponentModel.TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingIn { get; set; }
        [System.ComponentModel.TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    /// <summary>"200" -> 200u (used by XamlC-compiled pages).</summary>
    public class UintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => uint.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>"SinOut" -> Easing.SinOut (used by XamlC-compiled pages).</summary>
    public class EasingTypeConverter : Xamarin.Forms.EasingTypeConverter
    {
    }
}
