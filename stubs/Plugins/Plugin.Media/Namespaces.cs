// Stand-in for Plugin.Media: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Plugin.Media
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginMediaPlaceholder { }
}

namespace Plugin.Media.Abstractions
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginMediaAbstractionsPlaceholder { }
}
