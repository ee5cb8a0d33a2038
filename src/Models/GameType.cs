namespace BraroDex.Models
{
    /// <summary>
    /// The game of a table; the values are the GameID of the table rows (ModCommon.GetGameList).
    /// </summary>
    public enum GameType
    {
        TEXAS = 1,
        OMAHA = 2,
        OMAHAHILO = 3,
        TEXASSTT = 8,
        TEXASMTT = 9,
        OMAHASTT = 10,
        OMAHAMTT = 11,
        TEXASRIT = 13,
        OMAHARIT = 14,
        OMAHA5 = 18,
        OMAHA5RIT = 19,
        OMAHA6 = 23,
        OMAHA6RIT = 24,
        OMAHA7 = 25,
        OMAHA7RIT = 26,
        COBRA = 27,
        OMAHACAPADO,
        TEENPATTI,
        SHORTDECKTEXAS,
        BIGO
    }
}
