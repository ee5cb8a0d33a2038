/*
 * Holds a tournament ID and a skin ID as strings, with an int user ID.
 */
namespace BraroDex.Models
{
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public string SkinID { get; set; }
        public int UserId { get; set; }
    }
}
