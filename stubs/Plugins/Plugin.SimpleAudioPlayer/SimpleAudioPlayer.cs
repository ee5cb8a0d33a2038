// Stand-in for Plugin.SimpleAudioPlayer: the player facade AnimationCLS plays the table and emoji sounds through; nothing is heard.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        double Volume { get; set; }
        bool IsPlaying { get; }
        bool Load(string fileName);
        void Play();
        void Stop();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => new SimpleAudioPlayerImplementation();
    }

    /// <summary>Keeps the loaded file name and counts the plays; a play ends at once (nothing is heard).</summary>
    public class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        public static event Action<string> SoundPlayed;

        public double Volume { get; set; } = 1.0;
        public bool IsPlaying { get; private set; }
        public string FileName { get; private set; }
        public int PlayCount { get; private set; }
        public bool IsDisposed { get; private set; }

        public bool Load(string fileName)
        {
            if (IsDisposed || string.IsNullOrEmpty(fileName)) return false;
            FileName = fileName;
            return true;
        }

        public void Play()
        {
            if (IsDisposed || FileName == null) return;
            PlayCount++;
            SoundPlayed?.Invoke(FileName);
            IsPlaying = false;
        }

        public void Stop() => IsPlaying = false;

        public void Dispose()
        {
            IsDisposed = true;
            IsPlaying = false;
        }
    }
}
