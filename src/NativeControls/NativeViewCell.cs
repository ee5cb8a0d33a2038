/*
 * A ViewCell subclass adding no members; it behaves as ViewCell.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeViewCell : ViewCell
    {
    }
}
