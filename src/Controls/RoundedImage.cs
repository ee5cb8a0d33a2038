/*
 * Declares an Image subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace BraroDex.Controls
{
    public class RoundedImage : Image
    {
    }
}
