namespace BraroDex.Models
{
    /// <summary>
    /// A table of a running tournament, as its details page lists it (TournamentInfo.TableList); opened as a tournament table row.
    /// </summary>
    public class TourneyTableDetails : TournamentInfo
    {
        public string TableID { get; set; }
        public string Cnt { get; set; }
        public string TTChips { get; set; }
        public bool IsPlayerSeated { get; set; }
    }
}
