/*
 * Image that crops to fill its bounds, set in the constructor.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeProfileImage : Image
    {
        public NativeProfileImage()
        {
            Aspect = Aspect.AspectFill;
        }
    }
}
