// Stand-in for Plugin.Media: the camera and photo-library facade ImageCropper takes its pictures through; the phone supplies the file.
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    /// <summary>There is no camera or library here: a request returns the file the host set in NextPhotoPath (once),
    /// or null when none is set (the user cancelled).</summary>
    public class MediaImplementation : IMedia
    {
        /// <summary>Host hook: the path of the picture the next TakePhotoAsync/PickPhotoAsync returns.</summary>
        public static string NextPhotoPath { get; set; }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Next());

        public Task<MediaFile> PickPhotoAsync() => Task.FromResult(Next());

        static MediaFile Next()
        {
            string path = NextPhotoPath;
            NextPhotoPath = null;
            return string.IsNullOrEmpty(path) ? null : new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
    }

    public class StoreCameraMediaOptions
    {
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }
    }
}
