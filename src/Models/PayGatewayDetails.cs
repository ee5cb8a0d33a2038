/*
 * Groups a payment URL, order and transaction IDs, an amount kept as a string, and a hash value.
 */
namespace BraroDex.Models
{
    public class PayGatewayDetails
    {
        public string PaymentURL { get; set; }
        public string OrderId { get; set; }
        public string TxnId { get; set; }
        public string Amount { get; set; }
        public string hash { get; set; }
    }
}
