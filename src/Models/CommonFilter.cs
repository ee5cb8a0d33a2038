/*
 * Carries a skin ID with a user ID held as long.
 */
namespace BraroDex.Models
{
    public class CommonFilter
    {
        public int SkinId { get; set; }
        public long UserId { get; set; }
    }
}
