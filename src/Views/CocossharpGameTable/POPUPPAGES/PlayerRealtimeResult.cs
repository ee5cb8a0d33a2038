namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class PlayerRealtimeResult : TableInfoPopupBase
    {
        public PlayerRealtimeResult() : base("Realtime Result")
        {
        }
    }
}
