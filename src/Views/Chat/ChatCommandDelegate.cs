/*
 * Declares a void delegate that takes a command as a string array.
 */
namespace BraroDex.Views.Chat
{
    public delegate void ChatCommandDelegate(string[] cmdArray);
}
