/*
 * Holds one bank account record entirely as strings, so account numbers and codes keep any leading
 * zeros.
 */
namespace BraroDex.Models
{
    public class BankDetail
    {
        public string BankName { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string IFSC_Code { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string AccountType { get; set; }
        public string Address { get; set; }
    }
}
