/*
 * Pairs a skin ID, kept as a string, with a numeric user ID.
 */
namespace BraroDex.Models
{
    public class MTTTableFilter
    {
        public string SkinID { get; set; }
        public int UserId { get; set; }
    }
}
