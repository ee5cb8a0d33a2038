// Stand-in for XF.Controls: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace XF.Controls
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class XFControlsPlaceholder { }
}
