/*
 * Describes a single pending transaction. Its IDs, amount, status and date are all kept as
 * strings.
 */
namespace BraroDex.Models
{
    public class PendingTransList
    {
        public string RequestId { get; set; }
        public string TransId { get; set; }
        public string Amount { get; set; }
        public string Status { get; set; }
        public string WithdrawDate { get; set; }
    }
}
