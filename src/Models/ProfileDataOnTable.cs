/*
 * Holds a long player ID, gender and age as strings, and the same color code, tag text and mute
 * flag that PlayerNoteDetails carries.
 */
namespace BraroDex.Models
{
    public class ProfileDataOnTable
    {
        public long PlayerID { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string PlayerColorCode { get; set; }
        public string PlayerTagText { get; set; }
        public bool IsMutePlayer { get; set; }
    }
}
