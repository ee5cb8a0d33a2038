// Stand-in for Plugin.Badge (TabBadge and BadgeView are in stubs/Android with the Droid code that uses them): namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Plugin.Badge
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginBadgePlaceholder { }
}

namespace Plugin.Badge.Abstractions
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginBadgeAbstractionsPlaceholder { }
}
