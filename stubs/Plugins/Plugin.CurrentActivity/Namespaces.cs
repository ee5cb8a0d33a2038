// Stand-in for Plugin.CurrentActivity: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Plugin.CurrentActivity
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginCurrentActivityPlaceholder { }
}
