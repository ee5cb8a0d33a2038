/*
 * Profile data for a player at a table: ID, name, photo, country short code, VPIP as a double,
 * career hand and game totals, a note with a numeric color ID, and six tag lines.
 */
namespace BraroDex.Models
{
    public class TablePlayerProfile
    {
        public long PlayerID { get; set; }
        public string PlayerName { get; set; }
        public string ProfilePhoto { get; set; }
        public string CountryShortCode { get; set; }
        public double VPIP { get; set; }
        public long Career_TotalHands { get; set; }
        public long Career_TotalGames { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// NoteColorID is an int, while PlayerNoteDetails keeps its color as a string code.
        /// </summary>
        public int NoteColorID { get; set; }
        public string TagLine1 { get; set; }
        public string TagLine2 { get; set; }
        public string TagLine3 { get; set; }
        public string TagLine4 { get; set; }
        public string TagLine5 { get; set; }
        public string TagLine6 { get; set; }
    }
}
