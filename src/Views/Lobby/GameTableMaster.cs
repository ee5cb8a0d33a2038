using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    /// <summary>
    /// The page that hosts a game table when one is pushed on its own; the lobby closes it before opening another table.
    /// </summary>
    public class GameTableMaster : ContentPage
    {
        public static GameTableMaster Instance { get; set; }
    }
}
