namespace BraroDex.Models
{
    /// <summary>
    /// Where a seat's chips stand on the table (PlayerNo = seat - 1); the last entry of a table's list is the pot.
    /// </summary>
    public class PlayerCoordinates
    {
        public int PlayerNo { get; set; }
        public PlayerChipCoOrdinates TableChipsDisplayLocation { get; set; }
        public PlayerChipCoOrdinates TableChipsSpin { get; set; }
    }
}
