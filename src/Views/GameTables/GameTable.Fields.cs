/*
 * Holds the state shared by the GameTable partial class: the view model and table flags, pot and
 * split-pot bookkeeping, seat-keyed coordinate maps, card, emoji and chip views, and popups. The
 * command handlers write pot values, side-pot moves, split amounts and credit limits here. The
 * table actions read them back or reset them. Reference fields without an initializer start as
 * null, which is why the BaseGameTable references are always called through null-conditional
 * access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.Chat;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable
    {
        #region Table
        public GameTablesViewModel objGameTablesViewModel;
        /// <summary>
        /// Being dynamic, member access on this object is bound at runtime, so a wrong member name
        /// fails only when that line executes.
        /// </summary>
        public dynamic objTable;
        public bool IsTourney;
        public bool IsAnonymous;
        public bool IsRITTable;
        public bool IsGpsRestrictedTable;
        public bool IsDeviceGPSIsEnable;
        public bool IsOmahaTable, IsOmahaTourney, IsOmahaTable5, IsOmahaTable6, IsOmahaTable7;
        /// <summary>
        /// Commands.cs uses objBaseGamePlayerAllCommandAction for moves, objBaseGameTable for the
        /// user's own emoji, and objBaseGameTableAllCommandAction for forwarding and hiding cards
        /// on a clear.
        /// </summary>
        public BaseGameTable objBaseGameTable, objBaseGameTableAction, objBaseGameTablePrePlayeAction, objBaseGameTableAllCommandAction, objBaseGamePlayerAllCommandAction;
        private bool IsActionTaken;
        private bool IsReleaseMemory;
        private bool isRoundCommand;
        private bool OpenCardGroup1, OpenCardGroup2;
        private int DealerSeatNo;
        private int Count;
        /// <summary>
        /// Incremented once per SPLIPLAYERCHIP command, independently of how many distinct keys
        /// splitPotList holds.
        /// </summary>
        private int SplitPotCount;
        private double defualtCardYLocation;
        /// <summary>
        /// Mirrors the MainPot chip's value: set by POTAMT and POTCHIP, zeroed by
        /// OnSetClearTableAction.
        /// </summary>
        private double ObjMainPot;
        private double TempMaxValue;
        private string ShowMuckOtherUserName = string.Empty;
        private string ActionButtons = string.Empty;
        private string[] TempArryForBetbarchange;
        private LastHandDetailsList CurrentHandDeatials;
        private ObservableCollection<LastHandDetailsList> tablePlayerHandList = new ObservableCollection<LastHandDetailsList>();
        private double BoughtInChips;                               // the buy-ins and top-ups asked for at this table (the realtime result)
        private PlayerCards ObjPlayerCards = new PlayerCards();
        private List<int> PlayerPositionArray = new List<int>();
        /// <summary>
        /// Maps a side pot index to the value sent with MOVESIDEPOT; both come from the command
        /// details.
        /// </summary>
        private Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by details[2] of SPLIPLAYERCHIP with the amount narrowed to float, so very precise
        /// amounts lose digits.
        /// </summary>
        private Dictionary<int, float> splitPotList = new Dictionary<int, float>();
        private SharedTimer levelChangeTimer;
        #endregion

        #region Coordinates
        public Dictionary<int, PlayerChipCoOrdinates> PlayerSeatCoordinate = new Dictionary<int, PlayerChipCoOrdinates>();
        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate = new Dictionary<int, PlayerChipCoOrdinates>();
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate = new Dictionary<int, PlayerChipCoOrdinates>();
        public Dictionary<int, PlayerChipCoOrdinates> TempPlayerDealerCoordinate = new Dictionary<int, PlayerChipCoOrdinates>();
        #endregion

        #region Table Views

        private Image TableCard01, TableCard02, TableCard03, TableCard04, TableCard05;
        private CSTImageFrame TableCard1, TableCard2, TableCard3, TableCard4, TableCard5;
        private CSTImageFrame TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5;
        private Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;
        private Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;
        private CSTGameTableBetBarControl BetBar;
        private CSTActionControl ActionControl;
        private CSTActionButtons PlayerActionButton;
        private CSTPreAndPostFlopActionButtons PlayerPREPOSTActionButton;
        private CSTPrePlayButton PlayerPrePlayButton;
        private CSTGameTableSlideUpPanel slideUp;
        /// <summary>
        /// Created once with Direction Up, so only upward swipes raise this recognizer.
        /// </summary>
        private SwipeGestureRecognizer SwipeUpGeasture = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
        #endregion

        #region Popups
        private GameTableSettingPopup ObjTableSettingPopup;
        private ChatBox ObjChatBox;
        private PlayerHandHistory ObjPlayerHandHistory;
        private ShowOwnProfileData ObjShowOwnProfileData;
        private ShowOtherProfileData ObjShowOtherProfileData;
        private FoldCheckPopup ObjFoldCheckPopup;
        private TourneyInfo ObjTourneyInfo;
        private GameTableInfoPopup ObjgameTableInfoPopup;
        private PlayerRealtimeResult ObjplayerRealtimeResult;
        private RunningTourneyInfo ObjrunningTourneyInfo;
        private TableExitPopup ObjTableExitPopup;
        private CreditForm ObjTableCreditForm;
        /// <summary>
        /// Null until a MAINCREDIT command arrives; while null, the credit popup falls back to the
        /// view model's Min_Limit and Max_Limit.
        /// </summary>
        private AskCreditData ObjCreditData;
        #endregion

        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
    }
}
