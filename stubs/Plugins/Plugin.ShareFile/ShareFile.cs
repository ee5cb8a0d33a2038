// Stand-in for Plugin.ShareFile: CrossShareFile.Current.ShareLocalFile (there is no share sheet here: nothing happens).
using Plugin.ShareFile.Abstractions;

namespace Plugin.ShareFile.Abstractions
{
    public interface IShareFile
    {
        void ShareLocalFile(string localFilePath, string title = "");
    }
}

namespace Plugin.ShareFile
{
    public static class CrossShareFile
    {
        public static IShareFile Current { get; } = new NoShareSheet();
    }

    internal sealed class NoShareSheet : IShareFile
    {
        public void ShareLocalFile(string localFilePath, string title = "")
        {
        }
    }
}
