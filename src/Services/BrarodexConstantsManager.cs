/*
 * A static class with no members, offering nothing to call.
 */
namespace BraroDex.Services
{
    public static class BrarodexConstantsManager
    {
    }
}
