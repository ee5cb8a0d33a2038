/*
 * Plain data holder for a skin id, email, type and send-mail flag.
 */
namespace BraroDex.Models
{
    public class VerificationCodeObj
    {
        public int SkinId { get; set; }
        public string Email { get; set; }
        public string Type { get; set; }
        public bool IsSendMail { get; set; }
    }
}
