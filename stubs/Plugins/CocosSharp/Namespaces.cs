// Stand-in for CocosSharp: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace CocosSharp
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class CocosSharpPlaceholder { }
}
