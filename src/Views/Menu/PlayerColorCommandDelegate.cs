/*
 * Declares the callback type that receives a chosen player colour string.
 */
namespace BraroDex.Views.Menu
{
    public delegate void PlayerColorCommandDelegate(string StrColor);
}
