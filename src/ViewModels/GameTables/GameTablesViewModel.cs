/*
 * Holds the table view model's bindable state and makes its first server connection. Each property
 * raises OnPropertyChanged under its own name so bound views refresh. The background, deal-card
 * and emoji-image setters notify only on a real change, and the others notify on every set. The
 * constructor reads a table or tournament description from a dynamic object, fills the inherited
 * Table fields and opens an AsyncSocketClient. If that client is connected, it attaches the
 * handlers from the socket partial and sends JOINTBL. MessageQueue and TokenSource are shared with
 * that partial.
 */
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.Dialogues;
using BraroDex.Views.GameTables;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using System.Timers;
using Xamarin.Forms;

namespace BraroDex.ViewModels.GameTables
{
    public partial class GameTablesViewModel:Table
    {
        #region Fields

        private string CaptureCommand = "";
        private string _TableBackground = "GameTable1";
        private string _MainTableBackground = "Tablebgmain";
        /// <summary>
        /// The deal card starts as the back-card image from the settings.
        /// </summary>
        private string _TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
        /// <summary>
        /// All ten emoji image slots start as the blank card image.
        /// </summary>
        private string _EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
        private string _EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
        /// <summary>
        /// RebuyCount holds text and starts as "NO", not as a number.
        /// </summary>
        private string _RebuyCount = "NO";
        private string _SponserLogo = "TableLogo";
        private string _SponserLink = "";
        private string _BombPotImage = "imgBombpot.png";
        private bool _IsVisibleGestureAnimation = true;
        private bool _IsEmojiTimerEnds = true;
        /// <summary>
        /// The countdown starts at 15. Writing this public field directly skips the change
        /// notification that the EmojiSendTimeLeft setter raises.
        /// </summary>
        public int _EmojiSendTimeLeft = 15;
        /// <summary>
        /// Cancelled by CloseSocketConnection, so any work that watches this token stops when the
        /// table closes.
        /// </summary>
        public CancellationTokenSource TokenSource = new CancellationTokenSource();
        /// <summary>
        /// Filled line by line by ObjAsyncSocketClient_CommandReceivedAsync and emptied by
        /// ProcessAllCommands.
        /// </summary>
        public ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();

        #endregion

        #region Properties

        /// <summary>
        /// Assigning the same image name again raises no notification, so the view is not redrawn.
        /// </summary>
        public string TableBackground
        {
            get { return _TableBackground; }
            set
            {
                if (_TableBackground != value)
                {
                    _TableBackground = value;
                    OnPropertyChanged("TableBackground");
                }
            }
        }

        public string MainTableBackground
        {
            get { return _MainTableBackground; }
            set
            {
                if (_MainTableBackground != value)
                {
                    _MainTableBackground = value;
                    OnPropertyChanged("MainTableBackground");
                }
            }
        }

        public string TableDealCard
        {
            get { return _TableDealCard; }
            set
            {
                if (_TableDealCard != value)
                {
                    _TableDealCard = value;
                    OnPropertyChanged("TableDealCard");
                }
            }
        }

        /// <summary>
        /// EmojiMoverSrc1 to EmojiMoverSrc10 are ten parallel image slots. Each notifies only when
        /// its value actually changes.
        /// </summary>
        public string EmojiMoverSrc1
        {
            get { return _EmojiMoverSrc1; }
            set
            {
                if (_EmojiMoverSrc1 != value)
                {
                    _EmojiMoverSrc1 = value;
                    OnPropertyChanged("EmojiMoverSrc1");
                }
            }
        }

        public string EmojiMoverSrc2
        {
            get { return _EmojiMoverSrc2; }
            set
            {
                if (_EmojiMoverSrc2 != value)
                {
                    _EmojiMoverSrc2 = value;
                    OnPropertyChanged("EmojiMoverSrc2");
                }
            }
        }

        public string EmojiMoverSrc3
        {
            get { return _EmojiMoverSrc3; }
            set
            {
                if (_EmojiMoverSrc3 != value)
                {
                    _EmojiMoverSrc3 = value;
                    OnPropertyChanged("EmojiMoverSrc3");
                }
            }
        }

        public string EmojiMoverSrc4
        {
            get { return _EmojiMoverSrc4; }
            set
            {
                if (_EmojiMoverSrc4 != value)
                {
                    _EmojiMoverSrc4 = value;
                    OnPropertyChanged("EmojiMoverSrc4");
                }
            }
        }

        public string EmojiMoverSrc5
        {
            get { return _EmojiMoverSrc5; }
            set
            {
                if (_EmojiMoverSrc5 != value)
                {
                    _EmojiMoverSrc5 = value;
                    OnPropertyChanged("EmojiMoverSrc5");
                }
            }
        }

        public string EmojiMoverSrc6
        {
            get { return _EmojiMoverSrc6; }
            set
            {
                if (_EmojiMoverSrc6 != value)
                {
                    _EmojiMoverSrc6 = value;
                    OnPropertyChanged("EmojiMoverSrc6");
                }
            }
        }

        public string EmojiMoverSrc7
        {
            get { return _EmojiMoverSrc7; }
            set
            {
                if (_EmojiMoverSrc7 != value)
                {
                    _EmojiMoverSrc7 = value;
                    OnPropertyChanged("EmojiMoverSrc7");
                }
            }
        }

        public string EmojiMoverSrc8
        {
            get { return _EmojiMoverSrc8; }
            set
            {
                if (_EmojiMoverSrc8 != value)
                {
                    _EmojiMoverSrc8 = value;
                    OnPropertyChanged("EmojiMoverSrc8");
                }
            }
        }

        public string EmojiMoverSrc9
        {
            get { return _EmojiMoverSrc9; }
            set
            {
                if (_EmojiMoverSrc9 != value)
                {
                    _EmojiMoverSrc9 = value;
                    OnPropertyChanged("EmojiMoverSrc9");
                }
            }
        }

        public string EmojiMoverSrc10
        {
            get { return _EmojiMoverSrc10; }
            set
            {
                if (_EmojiMoverSrc10 != value)
                {
                    _EmojiMoverSrc10 = value;
                    OnPropertyChanged("EmojiMoverSrc10");
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, this setter and the ones after it raise OnPropertyChanged
        /// on every assignment, even when the value is equal.
        /// </summary>
        public string RebuyCount
        {
            get { return _RebuyCount; }
            set { _RebuyCount = value; OnPropertyChanged("RebuyCount"); }
        }

        public string SponserLogo
        {
            get { return _SponserLogo; }
            set { _SponserLogo = value; OnPropertyChanged("SponserLogo"); }
        }

        public string SponserLink
        {
            get { return _SponserLink; }
            set { _SponserLink = value; OnPropertyChanged("SponserLink"); }
        }

        public string BombPotImage {
            get { return _BombPotImage; }
            set {
                _BombPotImage = value;
                OnPropertyChanged("BombPotImage");
            }
        }
        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set { _IsVisibleGestureAnimation = value; OnPropertyChanged("IsVisibleGestureAnimation"); }
        }

        public bool IsEmojiTimerEnds
        {
            get { return _IsEmojiTimerEnds; }
            set { _IsEmojiTimerEnds = value; OnPropertyChanged("IsEmojiTimerEnds"); }
        }

        /// <summary>
        /// Setting this property notifies bound views. Writing _EmojiSendTimeLeft directly does
        /// not.
        /// </summary>
        public int EmojiSendTimeLeft {
            get { return _EmojiSendTimeLeft; }
            set { _EmojiSendTimeLeft = value; OnPropertyChanged("EmojiSendTimeLeft"); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// tempObj is dynamic, so each member is looked up at run time. A missing member throws
        /// RuntimeBinderException, which the outer handler catches and logs, leaving the view model
        /// only partly filled and with no socket if the throw came earlier.
        /// </summary>
        public GameTablesViewModel(dynamic tempObj)
        {
            try
            {
                // The same fourteen GameID values as the JOINTBL choice in the socket partial take
                // this path, which reads blinds, stakes and limits. Any other id is read as a
                // tournament description.
                if (tempObj.GameID == "1" || tempObj.GameID == "13" || tempObj.GameID == "2" || tempObj.GameID == "14" || tempObj.GameID == "3" || tempObj.GameID == "6" || tempObj.GameID == "18" || tempObj.GameID == "19" || tempObj.GameID== "20" || tempObj.GameID=="21" || tempObj.GameID == "23" || tempObj.GameID == "24" || tempObj.GameID == "25" || tempObj.GameID=="26")
                    {
                        tableid = tempObj.tableid;
                        GameID = tempObj.GameID;
                        MoneyType = tempObj.MoneyType;
                        Blinds = tempObj.Blinds;
                        StakeAmt = tempObj.StakeAmt;
                        StakeType = tempObj.StakeType;
                        Maxplayers = Convert.ToString(tempObj.Maxplayers);
                        WaitingPlrs = tempObj.WaitingPlrs;
                        StakeType = tempObj.StakeType;
                        Min_Limit = tempObj.Min_Limit;
                        Max_Limit = tempObj.Max_Limit;
                        IsBadBeatJackpot = tempObj.IsBadBeatJackpot;
                        GameSpeed = tempObj.GameSpeed;
                        RPercent = tempObj.RPercent;
                        MRake = tempObj.MRake;
                        IsAnonymous = tempObj.IsAnonymous;
                        IsForceFullyRIT = tempObj.IsForceFullyRIT;
                        TableName = tempObj.TableName;
                        // Blinds and StakeAmt are "low/high" strings parsed with the invariant
                        // culture, so the decimal point is a dot. For example, "0.5/1" gives
                        // SmallBlind 0.5 and BigBlind 1. A string without a slash throws
                        // IndexOutOfRangeException, which the outer handler catches.
                        SmallBlind = Convert.ToDouble(Blinds.Split('/')[0], CultureInfo.InvariantCulture);
                        BigBlind = Convert.ToDouble(Blinds.Split('/')[1], CultureInfo.InvariantCulture);
                        MinStake = Convert.ToDouble(StakeAmt.Split('/')[0], CultureInfo.InvariantCulture);
                        MaxStake = Convert.ToDouble(StakeAmt.Split('/')[1], CultureInfo.InvariantCulture);
                        MySeatNo = -1;

                        ShowGameType = tempObj.ShowGameType;
                        // The embedded newline puts the blinds on a second line, for example "Name
                        // [12] " and then " Blinds: 1/2".
                        TableDetails = string.Format("{0} [{1}] \n Blinds: {2}", TableName, tableid, Blinds);
                        TableNameId = string.Format("{0} [{1}]", TableName, tableid);

                        // Element 0 of the lookup is the address text and element 1 is the port
                        // text. Both are parsed before the client is built.
                        string[] cacheServer = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));

                        objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(cacheServer[0]), Convert.ToInt32(cacheServer[1]), true);

                        IsTourney = false;
                    }
                    else
                    {
                        TourneyID = Convert.ToString(tempObj.Tournamentid);
                        TourneyName = TableName =tempObj.TournamentName;
                        // CurrentLevel uses the same "low/high" format as Blinds and is parsed in
                        // the same way.
                        SmallBlind = Convert.ToDouble(tempObj.CurrentLevel.Split('/')[0], CultureInfo.InvariantCulture);
                        BigBlind = Convert.ToDouble(tempObj.CurrentLevel.Split('/')[1], CultureInfo.InvariantCulture);
                        tableid = tempObj.tableid;
                        // Tournament tables get fixed MoneyType and StakeType values instead of
                        // reading them from tempObj.
                        MoneyType = "R";
                        GameID = tempObj.GameID;
                        StakeType = "NL";
                        TourneyIP = tempObj.TourneyIP;
                        TourneyPORT = Convert.ToString(tempObj.TourneyPORT);          // an int in TournamentInfo

                        // TourneyType is "M" for GameID 9 and 11 and "S" for any other id on this
                        // path.
                        if (tempObj.GameID == "9" || tempObj.GameID == "11")
                        {
                            TourneyType = "M";
                        }
                        else
                        {
                            TourneyType = "S";
                        }
                      

                        Maxplayers = tempObj.Maxplayers;
                        IsTourney = true;
                        TableDetails = string.Format("{0}  {1}", TourneyID, TableName);
                        TableNameId = string.Format("{0} [{1}-{2}]", TourneyName, TourneyID, tableid);

                        // The tournament connection uses TourneyIP and TourneyPORT.
                        // AttemptReconnect uses the same pair for GameID 8 to 11.
                        objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                    }


                SetAnimationDuration(true);

                try
                {
                    // Handlers are attached and JOINTBL is sent only if the client connected while
                    // it was being built. Otherwise no OnDisconnected handler is attached here, so
                    // this path never starts the reconnect timer.
                    if (objAsyncSocketClient.Connected)
                    {
                        objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
                        objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                        objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                        if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                        {
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                        }
                        else
                        {
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while attaching handlers or sending JOINTBL is logged separately
                    // from a failure while creating the socket.
                    ModCommon.TraceLog("Error GameViewModel Create SocketEvents " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Logs any failure while reading tempObj or creating the client. The constructor
                // then returns normally with whatever state was already set.
                ModCommon.TraceLog("Error GameViewModel Create Socket " + ex.Message);
            }
        }

        #endregion

        #region Methods

        #endregion

    }
}
