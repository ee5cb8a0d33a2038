/*
 * Declares an asynchronous share of image data given as bytes.
 */
using System.Threading.Tasks;

namespace BraroDex.Models
{
    public interface IShare
    {
        Task ShareAsync(byte[] imageData);
    }
}
