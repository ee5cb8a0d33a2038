/*
 * Lists the table's details as labels created by the base AddLine, each bound by property name to
 * the BindingContext and formatted with a caption. For example, an RPercent of 5 reads "Rake: 5%",
 * and a Min_Limit of 20 reads "Minimum buy-in: 20".
 */
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The table's own details, bound to the table's view model (its BindingContext).
    /// </summary>
    public class GameTableInfoPopup : TableInfoPopupBase
    {
        public GameTableInfoPopup() : base("Table Info")
        {
            // The table name is shown bare, without a caption.
            AddLine("lblTableName").SetBinding(Label.TextProperty, "TableName");
            AddLine("lblGame").SetBinding(Label.TextProperty, new Binding("ShowGameType", stringFormat: "Game: {0}"));
            AddLine("lblLimit").SetBinding(Label.TextProperty, new Binding("StakeType", stringFormat: "Limit: {0}"));
            AddLine("lblBlinds").SetBinding(Label.TextProperty, new Binding("Blinds", stringFormat: "Blinds: {0}"));
            AddLine("lblMinBuyIn").SetBinding(Label.TextProperty, new Binding("Min_Limit", stringFormat: "Minimum buy-in: {0}"));
            AddLine("lblMaxBuyIn").SetBinding(Label.TextProperty, new Binding("Max_Limit", stringFormat: "Maximum buy-in: {0}"));
            AddLine("lblSeats").SetBinding(Label.TextProperty, new Binding("Maxplayers", stringFormat: "Seats: {0}"));
            AddLine("lblRake").SetBinding(Label.TextProperty, new Binding("RPercent", stringFormat: "Rake: {0}%"));
            AddLine("lblRakeCap").SetBinding(Label.TextProperty, new Binding("MRake", stringFormat: "Rake cap: {0}"));
        }
    }
}
