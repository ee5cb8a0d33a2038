/*
 * Carries hand, game and tournament IDs, all as int.
 */
namespace BraroDex.Models
{
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }
}
