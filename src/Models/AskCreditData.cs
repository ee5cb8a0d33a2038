/*
 * Groups a seat number with credit amounts, minimum and maximum limits and the big blind, plus an
 * IsManually flag.
 */
namespace BraroDex.Models
{
    public class AskCreditData
    {
        public int SeatNo { get; set; }
        public double Credit { get; set; }
        public double TableCredit { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double BigBlind { get; set; }
        public bool IsManually { get; set; }
    }
}
