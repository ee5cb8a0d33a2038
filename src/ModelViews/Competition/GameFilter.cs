/*
 * Nests an enum of three tournament filter choices in an otherwise empty class.
 */
namespace BraroDex.ModelViews.Competition
{
    public class GameFilter
    {
        public enum TournamentFilter
        {
            All,
            Texas,
            Omaha
        }
    }
}
