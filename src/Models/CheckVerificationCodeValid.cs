/*
 * Carries a skin ID, verification code, email address and a type string together.
 */
namespace BraroDex.Models
{
    public class CheckVerificationCodeValid
    {
        public int SkinId { get; set; }
        public string VerficationCode { get; set; }
        public string EmailId { get; set; }
        public string Type { get; set; }
    }
}
