/*
 * Declares the callback type that receives a chosen font size string.
 */
namespace BraroDex.Views.Menu
{
    public delegate void FontSizeCommandDelegate(string StrSize);
}
