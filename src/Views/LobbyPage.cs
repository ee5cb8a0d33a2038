/*
 * Creates one shared NewGameLobby on first access and returns that same instance afterward.
 */
using BraroDex.Views.Lobby;

namespace BraroDex.Views
{
    public static class LobbyPage
    {
        private static NewGameLobby _objCustomTablePage;

        public static NewGameLobby objCustomTablePage
        {
            get { return _objCustomTablePage ?? (_objCustomTablePage = new NewGameLobby()); }
        }
    }
}
