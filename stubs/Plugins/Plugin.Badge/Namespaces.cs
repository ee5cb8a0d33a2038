// Stand-in for Plugin.Badge (TabBadge is in TabBadge.cs; BadgeView is in stubs/Android with the Droid code that uses it): a namespace the code imports but uses nothing of.

namespace Plugin.Badge
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginBadgePlaceholder { }
}

