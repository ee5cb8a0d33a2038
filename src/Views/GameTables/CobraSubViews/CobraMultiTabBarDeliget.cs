/*
 * Callback type carrying a single action string from a tab bar.
 */
namespace BraroDex.Views.GameTables.CobraSubViews
{
    public delegate void CobraMultiTabBarDeliget(string Action);
}
