/*
 * Declares an asynchronous screen capture that returns the image as bytes.
 */
using System.Threading.Tasks;

namespace BraroDex.Models
{
    public interface IScreen
    {
        Task<byte[]> CaptureScreenAsync();
    }
}
