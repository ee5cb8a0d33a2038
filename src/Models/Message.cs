/*
 * Holds one chat line: its text, an incoming flag, a combined time-and-name caption, an avatar,
 * and font size and color as strings.
 */
namespace BraroDex.Models
{
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerAvatar { get; set; }
        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
    }
}
