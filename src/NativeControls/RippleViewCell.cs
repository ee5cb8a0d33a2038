/*
 * A ViewCell subclass with no members of its own.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class RippleViewCell : ViewCell
    {
    }
}
