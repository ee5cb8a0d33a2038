/*
 * Holds a color code string, a tag text and a mute flag for one player.
 */
namespace BraroDex.Models
{
    public class PlayerNoteDetails
    {
        public string PlayerColorCode { get; set; }
        public string PlayerTagText { get; set; }
        public bool IsMutePlayer { get; set; }
    }
}
