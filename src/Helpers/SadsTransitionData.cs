/*
 * Declares an empty class with no members.
 */
namespace BraroDex.Helpers
{
    public class SadsTransitionData
    {
    }
}
