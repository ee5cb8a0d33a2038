/*
 * Declares the callback type that receives a chosen bet option string.
 */
namespace BraroDex.Views.Menu
{
    public delegate void BetButtonCommandDelegate(string StrOption);
}
