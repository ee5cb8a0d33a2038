/*
 * Holds a chat message's header and text plus admin styling fields; TimeNPlayerName and Text match
 * the bindings of the MyDataTemplateSelector cells.
 */
namespace BraroDex.Models
{
    public class AdminMessage
    {
        public string TimeNPlayerName { get; set; }
        public string Text { get; set; }
        public string AdminText { get; set; }
        public bool IsAdminMessage { get; set; }
        public string MessageColor { get; set; }
        public string AdminMessageFontSize { get; set; }
    }
}
