namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class GameTableInfoPopup : TableInfoPopupBase
    {
        public GameTableInfoPopup() : base("Table Info")
        {
        }
    }
}
