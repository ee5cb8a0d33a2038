/*
 * Callback type carrying an action word and the seat number it applies to.
 */
namespace BraroDex.Views.GameTables.CobraSubViews
{
    public delegate void SeatHereDelegate(string ActionType, int SeatNo);
}
