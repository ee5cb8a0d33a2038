/*
 * Carries player account fields: skin ID, user name, password, mobile number, email, first and
 * last names, alias and referral, plus description, source and IP strings.
 */
namespace BraroDex.Models
{
    public class PlayerDetails
    {
        /// <summary>
        /// SkinId is the only numeric field; every other value is a string.
        /// </summary>
        public int SkinId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string UserMobileNumber { get; set; }
        public string UserEmailId { get; set; }
        public string Description { get; set; }
        public string Source { get; set; }
        public string IP { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Referral { get; set; }
        public string Alias { get; set; }
    }
}
