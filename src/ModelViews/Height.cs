/*
 * Nests four empty classes inside an otherwise empty Height class; none of them has members.
 */
namespace BraroDex.ModelViews
{
    public class Height
    {
        public class TourneyTabs
        {
        }

        public class TournamentLobbyHeight
        {
        }

        public class TournamentsHeader
        {
        }

        public class JoinTournamentheight
        {
        }
    }
}
