/*
 * Holds order ID, transaction ID and hash strings, the same three that PayGatewayDetails carries
 * besides URL and amount.
 */
namespace BraroDex.Models
{
    public class UpdatePayUTxnid
    {
        public string OrderId { get; set; }
        public string TxnId { get; set; }
        public string hash { get; set; }
    }
}
