// Stand-in for Acr.UserDialogs: namespaces the code imports but uses nothing of (one internal placeholder each).

namespace Acr.UserDialogs
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class AcrUserDialogsPlaceholder { }
}
