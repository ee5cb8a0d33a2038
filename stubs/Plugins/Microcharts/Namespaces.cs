// Stand-in for Microcharts: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Microcharts.Entries
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class MicrochartsEntriesPlaceholder { }
}
