/*
 * Declares the callback type that receives a chosen dealer colour string.
 */
namespace BraroDex.Views.Menu
{
    public delegate void DealerColorCommandDelegate(string StrColor);
}
