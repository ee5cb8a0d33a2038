/*
 * Declares one method returning a device identifier string.
 */
namespace BraroDex.Models
{
    public interface IDevice
    {
        string GetIdentifier();
    }
}
