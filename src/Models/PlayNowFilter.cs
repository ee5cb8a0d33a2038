/*
 * Groups integer skin and user IDs, the player's chips as a double, and a table ID string.
 */
namespace BraroDex.Models
{
    public class PlayNowFilter
    {
        public int SkinId { get; set; }
        public int UserId { get; set; }
        public double PlayerChips { get; set; }
        public string TableId { get; set; }
    }
}
