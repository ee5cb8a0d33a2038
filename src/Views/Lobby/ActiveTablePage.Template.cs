/*
 * Gives the table item template its page and a parent values array, empty by default.
 */
namespace BraroDex.Views.Lobby
{
    public partial class ActiveTablePage
    {
        private sealed partial class TableItemTemplate
        {
            internal ActiveTablePage root;
            internal object[] parentValues = new object[0];
        }
    }
}
