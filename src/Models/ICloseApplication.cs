/*
 * Declares a contract with one method that closes the application.
 */
namespace BraroDex.Models
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
