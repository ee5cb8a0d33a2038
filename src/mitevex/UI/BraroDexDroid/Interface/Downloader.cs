using BraroDex.Models;

namespace BraroDex.Droid.Interface
{
    class Downloader : IDownloader
    {
    }
}
