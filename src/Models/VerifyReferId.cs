/*
 * Plain data pairing a skin id with a UserRefreId string.
 */
namespace BraroDex.Models
{
    public class VerifyReferId
    {
        public int SkinId { get; set; }
        public string UserRefreId { get; set; }
    }
}
