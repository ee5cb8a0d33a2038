/*
 * Declares two delegate types: one taking a table ID, one taking nothing.
 */
namespace BraroDex.Views.GameTables.SubViews
{
    public delegate void TabCardCommandDelegate(string TableID);
    public delegate void MultiTabBarClose();
}
