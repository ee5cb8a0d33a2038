/*
 * A WebView subclass with no added members or behaviour.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeWebView : WebView
    {
    }
}
