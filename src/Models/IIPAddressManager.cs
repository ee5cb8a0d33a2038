/*
 * Declares one method returning an IP address as a string.
 */
namespace BraroDex.Models
{
    public interface IIPAddressManager
    {
        string GetIPAddress();
    }
}
