/*
 * Callback carrying a bet-bar action type and its new value.
 */
namespace BraroDex.Views.GameTables.SubViews
{
    public delegate void OnBetbarValueChangeDelegate(string ActionType, float ActionValue);
}
