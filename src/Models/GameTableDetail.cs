/*
 * Declares an empty class with no members.
 */
namespace BraroDex.Models
{
    public class GameTableDetail
    {
    }
}
