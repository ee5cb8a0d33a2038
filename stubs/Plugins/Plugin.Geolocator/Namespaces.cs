// Stand-in for Plugin.Geolocator: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Plugin.Geolocator
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class PluginGeolocatorPlaceholder { }
}
