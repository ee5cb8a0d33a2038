namespace BraroDex.Views.Lobby
{
    public partial class ActiveTablePage
    {
        private sealed partial class fk
        {
            internal ActiveTablePage root;
            internal object[] parentValues = new object[0];
        }
    }
}
