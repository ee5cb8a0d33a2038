/*
 * Declares a check for whether location is enabled and a method to enable GPS.
 */
namespace BraroDex.Models
{
    public interface IGPSPermission
    {
        bool IsLocationEnabled();
        void EnableGPS();
    }
}
