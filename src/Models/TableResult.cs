/*
 * One player's result: name, plus buy-in and winnings as doubles.
 */
namespace BraroDex.Models
{
    public class TableResult
    {
        public string PlayerName { get; set; }
        public double BuyIn { get; set; }
        public double Winnings { get; set; }
    }
}
