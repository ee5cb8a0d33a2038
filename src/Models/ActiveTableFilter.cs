/*
 * Carries a skin ID and a user ID, both as int.
 */
namespace BraroDex.Models
{
    public class ActiveTableFilter
    {
        public int SkinID { get; set; }
        public int UserId { get; set; }
    }
}
