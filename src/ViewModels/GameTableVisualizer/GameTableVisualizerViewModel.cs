/*
 * Drives the hand replay. SetTableData copies a recorded hand's table fields onto the inherited
 * Table state and keeps the hand's command list. CallCommandAsync then walks that list and hands
 * each command to ProcessCommand, which either updates bound properties or raises the events and
 * action delegates the view wires up. Pause, stop, load and leave all increment ReplayVersion,
 * which ends any running loop at its next check, so an older loop never processes another command.
 * GetDelay applies the speed per command, and SetAnimationDuration lets the view hold the loop
 * while an animation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;

namespace BraroDex.ViewModels.GameTableVisualizer
{
    /// <summary>
    /// View model of the hand visualizer: replays the recorded table commands of one hand, one at a time, as the game table
    /// view model plays the commands of a live table.
    /// </summary>
    public class GameTableVisualizerViewModel : Table
    {
        #region Events

        /// <summary>
        /// Table-wide card work; PLAYERCARDS sends ALLPLAYERCARDS through this event.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTable;
        /// <summary>
        /// Raised for MOVE commands, just before the per-seat MOVEPLAYERACTION event.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTableMove;
        /// <summary>
        /// Table-wide commands; the CmdEventArgs seat passed here is always 0.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTableAllCommands;
        /// <summary>
        /// Per-seat commands. The first CmdEventArgs argument is the seat (0 for MESSAGE), and the
        /// second is the action the seat handles, often a renamed command (for example, CREDIT
        /// becomes PLAYERCREDIT).
        /// </summary>
        public event NotifyChildDelegate UpdateGameTablePlayerCommands;
        #endregion

        #region Action Delegates

        /// <summary>
        /// These are set by the view. Each one is called with ?., so a step whose delegate is unset
        /// is skipped.
        /// </summary>
        public Action SetPlayerSeatControlAction;
        /// <summary>
        /// Receives the seats from field 1 split on commas, plus field 2 as it is.
        /// </summary>
        public Action<string[], string> ReserveAction;
        public Action<string[]> MarkReserveAction;
        public Action<int, bool> SetReserveUnReserveAction;
        public Action<string[]> SetPlayerCardsAnimationAction;
        public Action<int, double> SetPlayerChipsAction;
        public Action SetClearTableAction;
        public Action SetClearTableActionWithAnimation;
        /// <summary>
        /// Receives the round (1 to 3) and the first card, then for round 1 the second and third
        /// cards; other rounds get -1 for those two.
        /// </summary>
        public Action<int, int, int, int> SetTableRoundAction;
        public Action<int, int, int, int> SetRITTableRoundAction;
        /// <summary>
        /// Receives the five community card numbers from TBLCARDS fields 1 to 5.
        /// </summary>
        public Action<int, int, int, int, int> SetDrawCommunityCards;
        public Action OpenCustomCreditPopup;
        /// <summary>
        /// Receives an action name and the raw command fields; CLEARSTANDUPNSITOUT sends
        /// CLEARMYSEATNUMBER.
        /// </summary>
        public Action<string, string[]> SetAllPlayerAction;
        #endregion

        #region Variables
        /// <summary>
        /// Pause after a command before the next one, in milliseconds at 1x speed.
        /// </summary>
        private const int DefaultCommandDelay = 700;
        /// <summary>
        /// Cleared, together with the play icon reset, once the last command of the hand has run.
        /// </summary>
        public bool IsRunning = false;
        /// <summary>
        /// Tells the view whether a clear is animated. CLEARTABLE sets it; PLAYERCARDS, RESTART,
        /// CLEARINSTANCE and StopVisualizer clear it.
        /// </summary>
        public bool IsClearTableWithAnimation = false;
        public bool isStandup = false;
        /// <summary>
        /// Set by the view through SetAnimationDuration; while it is true, the replay loop polls
        /// every 50 ms instead of moving on.
        /// </summary>
        public bool IsAnimating = false;
        /// <summary>
        /// One entry per seat plus a final pot entry, rebuilt for each hand from the table size.
        /// </summary>
        public List<PlayerCoordinates> objPlayerCoordinatesVM = new List<PlayerCoordinates>();
        /// <summary>
        /// A copy of the hand's commands, so the loaded hand's own list is not changed.
        /// </summary>
        private List<string> HandCommands = new List<string>();
        /// <summary>
        /// Position of the next command to play; every stop or load resets it to 0.
        /// </summary>
        private int CommandIndex = 0;
        /// <summary>
        /// The pause after the current command. ProcessCommand raises it for slow steps (1500 ms
        /// for cards, 1000 ms for a street, 2000 ms for a winner), and GetDelay then scales it.
        /// </summary>
        private int CommandDelay = DefaultCommandDelay;
        /// <summary>
        /// Generation counter: every pause, stop or load increments it, and a running loop ends as
        /// soon as its captured value no longer matches.
        /// </summary>
        private int ReplayVersion = 0;

        string _LevelTime, _RunningLevelTime, _MyRank, _TourenyWinnerName, _RebuyCount;
        string _TableBackground = "GameTable4", _MainTableBackground = "Tablebgmain", _TableDealCard = "backcard3";
        string _PlayImageBackground = "Visualizer_Play.png", _SponserLogo, _BombPotImage = "imgBombpot.png";
        string _EmojiMoverSrc1, _EmojiMoverSrc2, _EmojiMoverSrc3, _EmojiMoverSrc4, _EmojiMoverSrc5,
            _EmojiMoverSrc6, _EmojiMoverSrc7, _EmojiMoverSrc8, _EmojiMoverSrc9, _EmojiMoverSrc10;
        bool _IsPreFlopTable = true, _IsPlayerChipsVisible = false, _IsTourney = false, _IsVisibleBombPot = false,
            _MoverVisibility = false, _IsHandPaused = false;
        int _SeatNoForReserve = -1, _VisualizerSpeed = 0;
        #endregion

        /// <summary>
        /// The hand is loaded at once, but playback starts only when CallCommandAsync is called.
        /// </summary>
        public GameTableVisualizerViewModel(HandVisualizerDataList objTable)
        {
            SetTableData(objTable);
        }

        #region Properties
        public string LevelTime { get { return _LevelTime; } set { SetProperty(ref _LevelTime, value); } }
        public string RunningLevelTime { get { return _RunningLevelTime; } set { SetProperty(ref _RunningLevelTime, value); } }
        public string MyRank { get { return _MyRank; } set { SetProperty(ref _MyRank, value); } }
        public string TourenyWinnerName { get { return _TourenyWinnerName; } set { SetProperty(ref _TourenyWinnerName, value); } }
        public string RebuyCount { get { return _RebuyCount; } set { SetProperty(ref _RebuyCount, value); } }
        public string TableBackground { get { return _TableBackground; } set { SetProperty(ref _TableBackground, value); } }
        public string MainTableBackground { get { return _MainTableBackground; } set { SetProperty(ref _MainTableBackground, value); } }
        public string TableDealCard
        {
            get { return _TableDealCard; }
            set
            {
                // SetProperty reports a change only when the value differs, and only then is
                // TableDealCardImage re-announced to its bindings.
                if (SetProperty(ref _TableDealCard, value))
                {
                    OnPropertyChanged(nameof(TableDealCardImage));
                }
            }
        }
        public string TableDealCardImage
        {
            // For example, backcard3 gives backcard3.png, backcard3.png stays as it is, and null
            // or empty pass through unchanged.
            get { return string.IsNullOrEmpty(_TableDealCard) || _TableDealCard.EndsWith(".png") ? _TableDealCard : _TableDealCard + ".png"; }
        }
        public string PlayImageBackground { get { return _PlayImageBackground; } set { SetProperty(ref _PlayImageBackground, value); } }
        public string SponserLogo { get { return _SponserLogo; } set { SetProperty(ref _SponserLogo, value); } }
        public string BombPotImage { get { return _BombPotImage; } set { SetProperty(ref _BombPotImage, value); } }
        public bool IsPreFlopTable { get { return _IsPreFlopTable; } set { SetProperty(ref _IsPreFlopTable, value); } }
        public bool IsPlayerChipsVisible { get { return _IsPlayerChipsVisible; } set { SetProperty(ref _IsPlayerChipsVisible, value); } }
        public bool IsTourney { get { return _IsTourney; } set { SetProperty(ref _IsTourney, value); } }
        public bool IsVisibleBombPot { get { return _IsVisibleBombPot; } set { SetProperty(ref _IsVisibleBombPot, value); } }
        public bool MoverVisibility { get { return _MoverVisibility; } set { SetProperty(ref _MoverVisibility, value); } }
        /// <summary>
        /// True after a pause or stop; each CallCommandAsync clears it when it starts.
        /// </summary>
        public bool IsHandPaused { get { return _IsHandPaused; } set { SetProperty(ref _IsHandPaused, value); } }
        public int SeatNoForReserve { get { return _SeatNoForReserve; } set { SetProperty(ref _SeatNoForReserve, value); } }
        /// <summary>
        /// Replay speed: 0 = 1x; 2 and 4 faster, -2 and -4 slower.
        /// </summary>
        public int VisualizerSpeed { get { return _VisualizerSpeed; } set { SetProperty(ref _VisualizerSpeed, value); } }
        public string EmojiMoverSrc1 { get { return _EmojiMoverSrc1; } set { SetProperty(ref _EmojiMoverSrc1, value); } }
        public string EmojiMoverSrc2 { get { return _EmojiMoverSrc2; } set { SetProperty(ref _EmojiMoverSrc2, value); } }
        public string EmojiMoverSrc3 { get { return _EmojiMoverSrc3; } set { SetProperty(ref _EmojiMoverSrc3, value); } }
        public string EmojiMoverSrc4 { get { return _EmojiMoverSrc4; } set { SetProperty(ref _EmojiMoverSrc4, value); } }
        public string EmojiMoverSrc5 { get { return _EmojiMoverSrc5; } set { SetProperty(ref _EmojiMoverSrc5, value); } }
        public string EmojiMoverSrc6 { get { return _EmojiMoverSrc6; } set { SetProperty(ref _EmojiMoverSrc6, value); } }
        public string EmojiMoverSrc7 { get { return _EmojiMoverSrc7; } set { SetProperty(ref _EmojiMoverSrc7, value); } }
        public string EmojiMoverSrc8 { get { return _EmojiMoverSrc8; } set { SetProperty(ref _EmojiMoverSrc8, value); } }
        public string EmojiMoverSrc9 { get { return _EmojiMoverSrc9; } set { SetProperty(ref _EmojiMoverSrc9, value); } }
        public string EmojiMoverSrc10 { get { return _EmojiMoverSrc10; } set { SetProperty(ref _EmojiMoverSrc10, value); } }
        #endregion

        #region Hand data
        /// <summary>
        /// Copies the recorded hand onto the inherited Table fields, turning numbers into text
        /// where Table stores them that way, and resets the per-hand display state. A null hand
        /// leaves everything as it was.
        /// </summary>
        private void SetTableData(HandVisualizerDataList objTable)
        {
            try
            {
                if (objTable == null)
                {
                    return;
                }
                tableid = Convert.ToString(objTable.tableid);
                GameID = objTable.GameID;
                TableName = objTable.TableName;
                Maxplayers = Convert.ToString(objTable.Maxplayers);
                IsAnonymous = objTable.IsAnonymous;
                Blinds = objTable.Blinds;
                TourneyID = Convert.ToString(objTable.TourneyID);
                TourneyName = objTable.TourneyName;
                // A tournament id above 0 marks a tournament hand, which also selects the title
                // format below.
                IsTourney = objTable.TourneyID > 0;
                SessionID = objTable.SessionId;
                // An empty HandID counts as 0. A non-numeric HandID throws and is logged, and
                // every field set after this line keeps its old value.
                HandNumber = Convert.ToInt64(string.IsNullOrEmpty(objTable.HandID) ? "0" : objTable.HandID);
                // For example, tournament "Sunday" 42 on table 7 reads "Sunday [42-7]", and a cash
                // table "Main" 7 reads "Main [7]".
                TableNameId = IsTourney ? $"{TourneyName} [{TourneyID}-{tableid}]" : $"{TableName} [{tableid}]";
                PotValue = 0;
                IsPreFlopTable = true;
                IsPlayerChipsVisible = false;
                IsVisibleBombPot = false;
                // A missing command list becomes empty, so a later play ends at once.
                HandCommands = objTable.HandCommands != null ? objTable.HandCommands.ToList() : new List<string>();
                // A newly loaded hand always replays from its first command.
                CommandIndex = 0;
                SetPlayerCoordinates(objTable.Maxplayers);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-SetTableData " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the chip positions for a table of MaxPlayers seats from AnimationCLS, then adds
        /// the pot as the last entry.
        /// </summary>
        private void SetPlayerCoordinates(int MaxPlayers)
        {
            try
            {
                // A fresh list each time, so positions from a previous hand never mix in.
                objPlayerCoordinatesVM = new List<PlayerCoordinates>();
                Dictionary<int, PlayerChipCoOrdinates> objChipCoordinates = AnimationCLS.GetPlayerChipCoordinateNew(MaxPlayers);
                // Ordered by seat key, so list index i holds seat i+1 whatever order the
                // dictionary returns.
                foreach (KeyValuePair<int, PlayerChipCoOrdinates> objChip in objChipCoordinates.OrderBy(k => k.Key))
                {
                    // PlayerNo is zero-based, so seat key 1 becomes player 0; the display and spin
                    // positions start out equal.
                    objPlayerCoordinatesVM.Add(new PlayerCoordinates { PlayerNo = objChip.Key - 1, TableChipsDisplayLocation = objChip.Value, TableChipsSpin = objChip.Value });
                }
                PlayerChipCoOrdinates objPot = new PlayerChipCoOrdinates { X = 0, Y = 0 };
                // The pot's PlayerNo is the seat count, read before the Add. For example, a
                // nine-seat table gives 9, one past the last seat.
                objPlayerCoordinatesVM.Add(new PlayerCoordinates { PlayerNo = objPlayerCoordinatesVM.Count, TableChipsDisplayLocation = objPot, TableChipsSpin = objPot });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-SetPlayerCoordinates " + ex.Message);
            }
        }

        /// <summary>
        /// Loads another hand into the visualizer that is already open.
        /// </summary>
        public Task LoadViewModel(HandVisualizerDataList objTable)
        {
            // Stopping first ends any loop of the old hand before its commands are replaced.
            StopReplay();
            SetTableData(objTable);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Leaves the visualizer: the replay stops and the hand is dropped.
        /// </summary>
        public void LoadDefaults()
        {
            try
            {
                // StopReplay ends the loop; the lines after it reset the screen state and speed,
                // so the next hand opens at 1x.
                StopReplay();
                // With no commands, a later play ends at once until another hand is loaded.
                HandCommands = new List<string>();
                PotValue = 0;
                VisualizerSpeed = 0;
                LevelTime = string.Empty;
                PlayImageBackground = "Visualizer_Play.png";
                IsPreFlopTable = true;
                IsPlayerChipsVisible = false;
                MoverVisibility = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-LoadDefaults " + ex.Message);
            }
        }
        #endregion

        #region Replay
        /// <summary>
        /// true: an animation is running and the next command waits for it; false: the commands go on at the replay pace.
        /// </summary>
        public void SetAnimationDuration(bool IsAnimating)
        {
            // Stored on the field that the replay loop polls.
            this.IsAnimating = IsAnimating;
            if (!IsAnimating)
            {
                // Also returns the pause to its default; the loop resets it before each command as
                // well.
                CommandDelay = DefaultCommandDelay;
            }
        }

        /// <summary>
        /// Plays (or goes on playing) the hand from the current command.
        /// </summary>
        public async void CallCommandAsync()
        {
            // Captures the current generation, so a pause, stop or new play started in the
            // meantime makes this loop quit at its next check.
            int version = ReplayVersion;
            try
            {
                // Cleared before the loop so that resuming is not stopped by the pause flag it is
                // resuming from.
                IsHandPaused = false;
                // Starts at CommandIndex, so after a pause the first unplayed command comes next.
                while (!IsHandPaused && version == ReplayVersion && CommandIndex < HandCommands.Count)
                {
                    string command = HandCommands[CommandIndex];
                    // Advanced before processing, so after a pause the replay resumes with the
                    // following command.
                    CommandIndex++;
                    // Reset for each command; ProcessCommand may raise it for slow steps.
                    CommandDelay = DefaultCommandDelay;
                    ProcessCommand(command);
                    // For example, a WINNER at speed 2 waits 2000 / 2 = 1000 ms.
                    await Task.Delay(GetDelay());
                    // Then waits while the view reports a running animation, polling every 50 ms;
                    // a pause or a newer run also ends the wait.
                    while (IsAnimating && !IsHandPaused && version == ReplayVersion)
                    {
                        await Task.Delay(50);
                    }
                }
                // Only a loop that is still current and reached the end resets the play state; a
                // paused or superseded loop leaves it alone.
                if (version == ReplayVersion && CommandIndex >= HandCommands.Count)
                {
                    IsRunning = false;
                    PlayImageBackground = "Visualizer_Play.png";
                }
            }
            catch (Exception ex)
            {
                // An async void method gives callers no task to observe, so errors are only logged
                // here.
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-CallCommandAsync " + ex.Message);
            }
        }

        public void PauseVisualizer()
        {
            // Without this increment, pressing Play before the old loop wakes would leave two
            // loops stepping through the same commands. CommandIndex is kept, so the next play
            // resumes here.
            ReplayVersion++;
            IsHandPaused = true;
        }

        /// <summary>
        /// Stops the replay and clears the table; Play starts the hand again from its first command.
        /// </summary>
        public void StopVisualizer()
        {
            try
            {
                StopReplay();
                // Stop clears the table at once, without the clear animation.
                IsClearTableWithAnimation = false;
                SetClearTableAction?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-StopVisualizer " + ex.Message);
            }
        }

        /// <summary>
        /// Plays the hand again from its first command.
        /// </summary>
        public void ReplayVisualizer()
        {
            try
            {
                // StopVisualizer resets CommandIndex and clears the table, so the new loop starts
                // at the first command on an empty table.
                StopVisualizer();
                // Not awaited: it runs up to its first delay and then returns here.
                CallCommandAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-ReplayVisualizer " + ex.Message);
            }
        }

        /// <summary>
        /// Shared by load, leave and stop. It ends any loop through the version, rewinds to the
        /// first command and clears the pot and street state. It does not clear the view;
        /// StopVisualizer does that separately.
        /// </summary>
        private void StopReplay()
        {
            ReplayVersion++;
            IsHandPaused = true;
            // Clears the animation flag so a new loop is not held waiting for an animation from
            // the stopped replay.
            IsAnimating = false;
            CommandIndex = 0;
            PotValue = 0;
            IsPreFlopTable = true;
            IsPlayerChipsVisible = false;
        }

        private int GetDelay()
        {
            // Speed 4 gives a third of CommandDelay, 2 a half, -2 double and -4 triple; any other
            // value, 0 included, leaves it unscaled. For example, 700 ms becomes 233 ms at 4 and
            // 2100 ms at -4.
            switch (VisualizerSpeed)
            {
                case 4: return CommandDelay / 3;
                case 2: return CommandDelay / 2;
                case -2: return CommandDelay * 2;
                case -4: return CommandDelay * 3;
                default: return CommandDelay;
            }
        }

        /// <summary>
        /// One recorded table command (tab-separated, as the table socket sends it) passed on as the game table view model does.
        /// </summary>
        private void ProcessCommand(string command)
        {
            // Trailing line breaks are removed before splitting on tabs. This line sits outside
            // the try, so an error here, such as a null command, reaches CallCommandAsync's
            // handler and ends that run.
            string[] cmd = command.TrimEnd('\n', '\r').Split('\t');
            try
            {
                // Field 0 is the command name, and the other fields are read by fixed position. A
                // command shorter than its case expects throws, is only logged, and the replay
                // goes on with the next command.
                switch (cmd[0])
                {
                    case "BOMBPOT":
                        IsVisibleBombPot = true;
                        break;
                    case "THISHAND":
                        // Field 1 becomes the hand number shown for the rest of the replay.
                        HandNumber = Convert.ToInt64(cmd[1]);
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    case "CLEARSTANDUPNSITOUT":
                        // -1 means the viewer has no seat, which also makes HANDSTRENGTH below
                        // ignore its commands.
                        MySeatNo = -1;
                        SetAllPlayerAction?.Invoke("CLEARMYSEATNUMBER", cmd);
                        break;
                    case "SESSION":
                        SessionID = Convert.ToInt64(cmd[1]);
                        break;
                    case "PLAYERS":
                        // Field 3 is the seat whose details are set.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "SETDETAILS", cmd));
                        // A true field 5 also makes that seat the dealer, sent on as a table-wide
                        // DEALERBTN command.
                        if (cmd.Length > 5 && Convert.ToBoolean(cmd[5]))
                        {
                            string[] command1 = { "DEALERBTN", cmd[3] };
                            UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, command1[0], command1));
                        }
                        SetPlayerSeatControlAction?.Invoke();
                        break;
                    case "RESERVED":
                        // Field 1 is a comma-separated seat list; for example, "2,5" gives
                        // ["2","5"].
                        ReserveAction?.Invoke(cmd[1].Split(','), cmd[2]);
                        break;
                    case "RESERVEDSEATS":
                        MarkReserveAction?.Invoke(cmd[1].Split(','));
                        break;
                    case "SEATRESERVED":
                        SetReserveUnReserveAction?.Invoke(Convert.ToInt32(cmd[1]), true);
                        break;
                    case "SEATUNRESERVED":
                    // Both unreserve variants free the seat in the same way.
                    case "SEATUNRESERVEDTOME":
                        SetReserveUnReserveAction?.Invoke(Convert.ToInt32(cmd[1]), false);
                        break;
                    case "CREDIT":
                        // CREDIT names its seat in field 2, unlike most per-seat commands, which
                        // use field 1.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), "PLAYERCREDIT", cmd));
                        break;
                    case "LOGOUT":
                    case "SWAPSEATANDROID":
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        // Field 4 is the seat whose details are cleared, after the table-wide
                        // command has gone out.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "1" }));
                        break;
                    case "PLAYERCARDS":
                        IsClearTableWithAnimation = false;
                        // Starts the deal animation and the ALLPLAYERCARDS table event, then
                        // lengthens the pause after this command to 1500 ms.
                        SetPlayerCardsAnimationAction?.Invoke(cmd);
                        UpdateGameTable?.Invoke(new CmdEventArgs(0, "ALLPLAYERCARDS", cmd));
                        CommandDelay = 1500;
                        break;
                    case "ALLPLAYERCARDS":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "ALLPLAYERCARDS", cmd));
                        break;
                    case "PLAYERCARDSINGAME":
                        // Only field 3 is passed on, split on spaces into that seat's cards.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERCARDSINGAME", cmd[3].Split(' ')));
                        break;
                    case "VIEWCHIPS":
                        IsPlayerChipsVisible = true;
                        SetPlayerChipsAction?.Invoke(Convert.ToInt32(cmd[1]), Convert.ToDouble(cmd[2]));
                        break;
                    case "POTAMT":
                        // When field 5 is below 1, the pot is field 1 minus field 3; otherwise it
                        // is field 1. For example, fields 1=500, 3=100 and 5=0 give 400. A command
                        // with five fields or fewer always takes field 1.
                        PotValue = cmd.Length > 5 && Convert.ToDouble(cmd[5]) < 1 ? Convert.ToDouble(cmd[1]) - Convert.ToDouble(cmd[3]) : Convert.ToDouble(cmd[1]);
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    case "MOVEANTE":
                        PotValue = Convert.ToDouble(cmd[1]);
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    case "MOVE":
                        // MOVE goes out twice: once table-wide and once to the seat in field 1.
                        UpdateGameTableMove?.Invoke(new CmdEventArgs(0, "MOVEPLAYERACTION", cmd));
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "MOVEPLAYERACTION", cmd));
                        break;
                    case "PLAYERACTION":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERACTION", cmd));
                        break;
                    case "PLAYERSTATUS":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "CALLOUT", new string[] { cmd[2] }));
                        break;
                    case "STARTGAME":
                        IsPreFlopTable = true;
                        // Fields 7 and 8 are the seats that get the SB and BB callouts.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[7]), "CALLOUT", new string[] { "SB" }));
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[8]), "CALLOUT", new string[] { "BB" }));
                        break;
                    case "TBLCARDS":
                        SetDrawCommunityCards?.Invoke(Convert.ToInt32(cmd[1]), Convert.ToInt32(cmd[2]), Convert.ToInt32(cmd[3]), Convert.ToInt32(cmd[4]), Convert.ToInt32(cmd[5]));
                        break;
                    case "ROUND1":
                    case "ROUND2":
                    case "ROUND3":
                        // A field 1 of -1 skips the step entirely.
                        if (cmd[1] != "-1")
                        {
                            IsPreFlopTable = false;
                            // The round number is the text after the first five characters, so
                            // ROUND1 gives 1.
                            int round = Convert.ToInt32(cmd[0].Substring(5));
                            // Round 1 passes three cards from fields 1 to 3; rounds 2 and 3 pass
                            // field 1 and -1 for the other two.
                            SetTableRoundAction?.Invoke(round, Convert.ToInt32(cmd[1]), round == 1 ? Convert.ToInt32(cmd[2]) : -1, round == 1 ? Convert.ToInt32(cmd[3]) : -1);
                            CommandDelay = 1000;
                        }
                        break;
                    case "RUNNINGTWICEROUND1":
                    case "RUNNINGTWICEROUND2":
                    case "RUNNINGTWICEROUND3":
                        if (cmd[1] != "-1")
                        {
                            // RUNNINGTWICEROUND is 17 characters long, so RUNNINGTWICEROUND2 gives
                            // 2. Unlike ROUND, this case leaves IsPreFlopTable unchanged.
                            int round = Convert.ToInt32(cmd[0].Substring(17));
                            SetRITTableRoundAction?.Invoke(round, Convert.ToInt32(cmd[1]), round == 1 ? Convert.ToInt32(cmd[2]) : -1, round == 1 ? Convert.ToInt32(cmd[3]) : -1);
                            CommandDelay = 1000;
                        }
                        break;
                    case "REFOLD":
                        // REFOLD names its seat in field 2, and that seat's cards are hidden.
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), "HIDECARDSFOLD", new string[] { "" }));
                        break;
                    case "WINNER":
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        // Field 12 lists split pots as entries separated by ';', each ending in
                        // ':' and a comma-separated seat list. Every listed seat gets a SPLIT
                        // callout; for example, "a:3,5" calls out seats 3 and 5. Without field 12,
                        // only the winner in field 3 gets a callout.
                        if (cmd.Length > 12 && !string.IsNullOrWhiteSpace(cmd[12]))
                        {
                            foreach (string split in cmd[12].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                string[] seats = split.Split(':').Last().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string seat in seats)
                                {
                                    // The amount shown is field 4 up to its first '#', so "250#x"
                                    // shows 250.
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(seat), "CALLOUT", new string[] { "SPLIT", cmd[4].Split('#')[0] }));
                                }
                            }
                        }
                        else
                        {
                            UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "CALLOUT", new string[] { "WINNER", cmd[4].Split('#')[0] }));
                        }
                        CommandDelay = 2000;
                        break;
                    case "WINNERRIT":
                        // Uses the same seat-list format as WINNER's field 12, here in field 1,
                        // with the amount in field 2.
                        foreach (string split in cmd[1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            foreach (string seat in split.Split(':').Last().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(seat), "CALLOUT", new string[] { "WINNERRIT", cmd[2].Split('#')[0] }));
                            }
                        }
                        CommandDelay = 2000;
                        break;
                    case "CRDCOMBINATION":
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "CRDCOMBINATION", cmd));
                        break;
                    case "SHOWMUCK":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "SHOWMUCK", cmd));
                        break;
                    case "CHAT":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), cmd[0], cmd));
                        break;
                    case "MESSAGE":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    case "MYAVATAR":
                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                        break;
                    case "LEVEL":
                        // Small blind and min stake come from field 1, big blind and max stake
                        // from field 2, and the ante from field 3.
                        SmallBlind = MinStake = Convert.ToSingle(cmd[1]);
                        BigBlind = MaxStake = Convert.ToSingle(cmd[2]);
                        Ante = Convert.ToSingle(cmd[3]);
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    case "MYRANK":
                        MyRank = cmd.Length > 1 ? cmd[1] : string.Empty;
                        break;
                    case "RESTART":
                    case "CLEARINSTANCE":
                        IsClearTableWithAnimation = false;
                        // Clears the table at once, without animation.
                        SetClearTableAction?.Invoke();
                        break;
                    case "CLEARTABLE":
                        IsClearTableWithAnimation = true;
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        // CLEARTABLE is also passed on as a table-wide command before the animated
                        // clear is requested.
                        SetClearTableActionWithAnimation?.Invoke();
                        break;
                    case "SENDCREDITFORM":
                        OpenCustomCreditPopup?.Invoke();
                        break;
                    case "HANDSTRENGTH":
                        // Hand strength is sent only to the viewer's own seat, so it is dropped
                        // while no seat is known (0 or -1).
                        if (MySeatNo > 0)
                        {
                            UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(MySeatNo, "HH", cmd));
                        }
                        break;
                    case "SHUFFLECARDS":
                    case "DEALERBTN":
                    case "POSTSMALLBLIND":
                    case "POSTBIGBLIND":
                    case "POTCHIP":
                    case "RAKE":
                    case "SIDEPOT":
                    case "MOVESIDEPOT":
                    case "SPLIPLAYERCHIP":
                    case "EMOJI":
                    case "MESSAGECST":
                    case "MAINCREDIT":
                    case "SEATAVAILABLE":
                    case "IS_BACK":
                    case "BACK1":
                    case "IS_SITOUT":
                    case "MAXPLAYERS":
                    case "NEWTABLEID":
                    case "LEVELTIME":
                    case "BREAKTIME":
                    case "STARTTOURNAMENT":
                    case "TOURNAMENTFINISHED":
                    case "REBUYCOUNT":
                    case "REBUYFAILED":
                    case "REBUYPOPUP":
                    case "REBUYPERIODEXPIRED":
                    case "REBUYTHRESHOLDDONE":
                        // These are passed on unchanged as table-wide commands with seat 0.
                        UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                        break;
                    default:
                        // Unknown commands have no effect, and the replay moves on.
                        break;
                }
            }
            catch (Exception ex)
            {
                // cmd was split before the try, so the failing command's name can go into the log.
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-ProcessCommand " + cmd[0] + " " + ex.Message);
            }
        }
        #endregion
    }
}
