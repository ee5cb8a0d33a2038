/*
 * Carries a skin ID and a user name.
 */
namespace BraroDex.Models
{
    public class ForgetPasswordChange
    {
        public int SkinId { get; set; }
        public string UserName { get; set; }
    }
}
