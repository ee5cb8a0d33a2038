// Stand-in for Plugin.SimpleAudioPlayer: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Plugin.SimpleAudioPlayer
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginSimpleAudioPlayerPlaceholder { }
}
