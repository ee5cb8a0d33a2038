/*
 * An empty class; instances hold no state and expose nothing.
 */
namespace BraroDex.Services
{
    public class AdSmartVarusVManager
    {
    }
}
