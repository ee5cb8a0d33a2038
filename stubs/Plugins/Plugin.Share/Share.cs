// Stand-in for Plugin.Share: CrossShare.IsSupported (the code only asks whether sharing exists).
namespace Plugin.Share
{
    public static class CrossShare
    {
        /// <summary>The stand-in device can share (there is a share sheet on every phone the app targets).</summary>
        public static bool IsSupported => true;
    }
}

namespace Plugin.Share.Abstractions
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginShareAbstractionsNamespacePlaceholder { }
}
