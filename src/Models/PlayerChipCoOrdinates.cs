/*
 * A plain pair of doubles, X and Y. PlayerCoordinates uses it for both chip position and spin.
 */
namespace BraroDex.Models
{
    public class PlayerChipCoOrdinates
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
