/*
 * Declares one method that opens settings.
 */
namespace BraroDex.Models
{
    public interface ISetting
    {
        void OpenSettings();
    }
}
