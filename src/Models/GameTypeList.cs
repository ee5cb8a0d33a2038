using System.Collections.Generic;

namespace BraroDex.Models
{
    /// <summary>
    /// JSON model class for the game types returned by GetGameList
    /// </summary>
    public class GameTypeList
    {
        public List<GameList> ObjGameListDetails { get; set; }
    }
}
