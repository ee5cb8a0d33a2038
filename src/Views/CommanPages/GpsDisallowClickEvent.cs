/*
 * Declares a callback type that takes one command string and returns nothing.
 */
namespace BraroDex.Views.CommanPages
{
    public delegate void GpsDisallowClickEvent(string Command);
}
