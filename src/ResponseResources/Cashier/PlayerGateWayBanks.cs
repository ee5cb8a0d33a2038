/*
 * An empty class with no members; instances carry no data.
 */
namespace BraroDex.ResponseResources.Cashier
{
    public class PlayerGateWayBanks
    {
    }
}
