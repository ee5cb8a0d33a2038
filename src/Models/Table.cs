/*
 * Describes a table in two parts. The lobby row fields are plain auto-properties. The table state
 * fields write through the inherited SetProperty. The MySeatNo setter also copies the new seat
 * into ModCommon.ActiveGameList under this table's tableid, but only when that key already exists.
 * The tournament fields at the end are plain strings. The lobby and state parts are not derived
 * from each other; for example, Blinds and SmallBlind/BigBlind are set separately.
 */
namespace BraroDex.Models
{
    public class Table : ChangePropertyClass
    {
        #region Lobby Row
        /// <summary>
        /// Lobby row values bypass SetProperty, and most counts and limits here, such as
        /// Maxplayers, AvlPlayers and Min_Limit, are strings.
        /// </summary>
        public string tableid { get; set; }
        public string GameID { get; set; }
        public string TableName { get; set; }
        public string GameName { get; set; }
        public string MoneyType { get; set; }
        /// <summary>
        /// Blinds is a single string, while the table state below keeps SmallBlind and BigBlind as
        /// doubles. Nothing here converts between them.
        /// </summary>
        public string Blinds { get; set; }
        public string StakeAmt { get; set; }
        public string StakeType { get; set; }
        public string Maxplayers { get; set; }
        public string AvlPlayers { get; set; }
        public string TotalPlayers { get; set; }
        public string WaitingPlrs { get; set; }
        public string Min_Limit { get; set; }
        public string Max_Limit { get; set; }
        public string MinMax { get; set; }
        public string CobraFees { get; set; }
        public string ColorCode { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public string GameSpeed { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsForceFullyRIT { get; set; }
        public string ShowGameType { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsWatcher { get; set; }
        public string AvgPot { get; set; }
        public string Images { get; set; }
        #endregion

        #region Table State
        /// <summary>
        /// Table state values start at null or zero and change only through their setters.
        /// </summary>
        string _RPercent, _MRake, _TableDetails, _TableNameId;
        double _SmallBlind, _BigBlind, _MinStake, _MaxStake, _Ante, _PotValue;
        int _MySeatNo;
        long _SessionID, _HandNumber;

        public string RPercent { get { return _RPercent; } set { SetProperty(ref _RPercent, value); } }
        public string MRake { get { return _MRake; } set { SetProperty(ref _MRake, value); } }
        public double SmallBlind { get { return _SmallBlind; } set { SetProperty(ref _SmallBlind, value); } }
        public double BigBlind { get { return _BigBlind; } set { SetProperty(ref _BigBlind, value); } }
        public double MinStake { get { return _MinStake; } set { SetProperty(ref _MinStake, value); } }
        public double MaxStake { get { return _MaxStake; } set { SetProperty(ref _MaxStake, value); } }
        public double Ante { get { return _Ante; } set { SetProperty(ref _Ante, value); } }
        public double PotValue { get { return _PotValue; } set { SetProperty(ref _PotValue, value); } }
        /// <summary>
        /// After storing the value, the setter overwrites the ActiveGameList entry for tableid if
        /// one exists; it never adds an entry. For example, if "42" is already a key, setting
        /// MySeatNo to 3 makes ActiveGameList["42"] equal 3. Because tableid is read at that
        /// moment, setting tableid after MySeatNo leaves the list unchanged. The write happens on
        /// every set, even when the value is the same.
        /// </summary>
        public int MySeatNo { get { return _MySeatNo; } set { SetProperty(ref _MySeatNo, value); if (tableid != null && UtilityClasses.ModCommon.ActiveGameList.ContainsKey(tableid)) UtilityClasses.ModCommon.ActiveGameList[tableid] = value; } }
        public long SessionID { get { return _SessionID; } set { SetProperty(ref _SessionID, value); } }
        public long HandNumber { get { return _HandNumber; } set { SetProperty(ref _HandNumber, value); } }
        public string TableDetails { get { return _TableDetails; } set { SetProperty(ref _TableDetails, value); } }
        public string TableNameId { get { return _TableNameId; } set { SetProperty(ref _TableNameId, value); } }
        /// <summary>
        /// The tournament fields are plain strings. TourneyPORT is a string here but an int on
        /// TournamentInfo.
        /// </summary>
        public string TourneyID { get; set; }
        public string TourneyName { get; set; }
        public string TourneyType { get; set; }
        public string TourneyIP { get; set; }
        public string TourneyPORT { get; set; }
        #endregion
    }
}
