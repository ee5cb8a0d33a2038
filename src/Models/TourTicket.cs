/*
 * Holds a single ticket number, kept as a string.
 */
namespace BraroDex.Models
{
    public class TourTicket
    {
        public string TicketNo { get; set; }
    }
}
