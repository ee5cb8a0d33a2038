// Stand-in for ScanbotSDK: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace ScanbotSDK.Xamarin
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class ScanbotSDKXamarinPlaceholder { }
}

namespace ScanbotSDK.Xamarin.Forms
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class ScanbotSDKXamarinFormsPlaceholder { }
}
