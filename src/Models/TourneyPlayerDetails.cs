namespace BraroDex.Models
{
    /// <summary>
    /// A player of a tournament, as its details page lists him (TournamentInfo.PlayerList).
    /// </summary>
    public class TourneyPlayerDetails
    {
        public int Sr { get; set; }
        public string Players { get; set; }
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
        public string ProfileImageURL { get; set; }
    }
}
