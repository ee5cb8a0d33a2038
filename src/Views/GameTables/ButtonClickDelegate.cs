/*
 * Signature for a button press carrying its action name and an amount, the same shape as
 * GameTable.OnButtonClickEvent.
 */
namespace BraroDex.Views.GameTables
{
    public delegate void ButtonClickDelegate(string ButtonType, double ButtonValue);
}
