namespace BraroDex.Models
{
    public delegate void SelectedGameTypeDelegate(GameList objGameList);

    /// <summary>
    /// JSON model class for one game type of GetGameList
    /// </summary>
    public class GameList
    {
        public string GameID { get; set; }
        public string GameName { get; set; }
        public string DisplayString { get; set; }
    }
}
