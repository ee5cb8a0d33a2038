/*
 * Holds three strings: REGALWD, MinLimit and WithOutTicket. None of them is parsed here.
 */
namespace BraroDex.Models
{
    public class PlayerRegStatus
    {
        public string REGALWD { get; set; }
        public string MinLimit { get; set; }
        public string WithOutTicket { get; set; }
    }
}
