/*
 * Holds a player name and image URL.
 */
namespace BraroDex.Models
{
    public class TableWattcherinfo
    {
        public string PlayerName { get; set; }
        public string PlayerImageURL { get; set; }
    }
}
