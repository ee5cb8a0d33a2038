/*
 * Adds one static player ID to App, starting at 0 until something assigns it.
 */
namespace BraroDex
{
    public partial class App
    {
        public static long SelectedPlayerID = 0;
    }
}
