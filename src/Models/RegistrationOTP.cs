/*
 * Bundles the skin ID, user name, email, mobile number, the UserOTP string and an integer user ID.
 */
namespace BraroDex.Models
{
    public class RegistrationOTP
    {
        public int SkinId { get; set; }
        public string UserName { get; set; }
        public string UserEmailId { get; set; }
        public string UserMobileNumber { get; set; }
        public string UserOTP { get; set; }
        public int UserId { get; set; }
    }
}
