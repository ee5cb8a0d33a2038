/*
 * Declares a menu callback type that takes a single IsClick flag.
 */
namespace BraroDex.Views.Menu
{
    public delegate void GlobalMenunDelegate(bool IsClick);
}
