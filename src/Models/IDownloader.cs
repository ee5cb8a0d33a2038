/*
 * Declares an empty downloader interface and two event argument types: one reports whether a file
 * was saved, the other carries a progress value.
 */
using System;

namespace BraroDex.Models
{
    public interface IDownloader
    {
    }

    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; set; }

        public DownloadEventArgs(bool FileSaved)
        {
            this.FileSaved = FileSaved;
        }
    }

    public class ProgressEventArgs : EventArgs
    {
        public double ProgressP { get; set; }

        public ProgressEventArgs(double ProgressP)
        {
            this.ProgressP = ProgressP;
        }
    }
}
