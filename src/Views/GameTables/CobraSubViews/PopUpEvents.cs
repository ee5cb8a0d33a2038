/*
 * Four game-flow choices: start, wait, restart or exit a game.
 */
namespace BraroDex.Views.GameTables.CobraSubViews
{
    public enum PopUpEvents
    {
        STARTGAME,
        WAITGAME,
        RESTARTGAME,
        EXITGAME
    }
}
