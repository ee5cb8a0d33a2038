/*
 * Lets any bindable object start a named animation, 250 ms long by default. Objects that are not
 * IAnimatable are skipped without notice.
 */
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public static class BindableObjectExtensions
    {
        public static void Animate(this BindableObject self, string name, Animation animation, uint length = 250)
        {
            if (self is IAnimatable animatable)
                animatable.Animate(name, animation, length: length);
        }
    }
}
