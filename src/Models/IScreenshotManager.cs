/*
 * Declares an asynchronous capture that returns its result as bytes.
 */
using System.Threading.Tasks;

namespace BraroDex.Models
{
    public interface IScreenshotManager
    {
        Task<byte[]> CaptureAsync();
    }
}
