// Stand-in for FFImageLoading: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace FFImageLoading
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class FFImageLoadingPlaceholder { }
}

namespace FFImageLoading.Work
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class FFImageLoadingWorkPlaceholder { }
}
