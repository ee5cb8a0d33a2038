/*
 * Holds the state of the Cobra card table page and builds its view. The constructor stores the
 * passed table object and calls a fixed sequence of builder helpers, then InitializeComponent,
 * then further panel helpers. Finally it sets initial flags on ObjGameTablesViewModel. That view
 * model is the state shared with the class's other members, such as DrawOpenDeckCards, which fills
 * its discarded-card slots. Any exception in the constructor is logged and swallowed, so later
 * steps are skipped and the page can be left partly built.
 */
namespace BraroDex.Views.GameTables
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Timers;

    using BraroDex.Models;
    using BraroDex.NativeControls;
    using BraroDex.UtilityClasses;
    using BraroDex.ViewModels.GameTables;
    using BraroDex.Views.Chat;
    using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
    using BraroDex.Views.GameTables.Sidepot;
    using BraroDex.Views.GameTables.CobraSubViews;
    using BraroDex.Views.GameTables.SubViews;

    using Xamarin.Forms;

    using Device = Xamarin.Forms.Device;
    using Image = Xamarin.Forms.Image;
    using Rectangle = Xamarin.Forms.Rectangle;
    using Timer = System.Timers.Timer;

    using ActionButtonVisibleConverter = BraroDex.UtilityClasses.ActionButtonVisibleConverter;
    using CurrencyConverter = BraroDex.UtilityClasses.CurrencyConverter;
    using PopupCloseDelegate = BraroDex.Views.PopupCloseDelegate;
    using TableExitPopup = BraroDex.Views.CocossharpGameTable.POPUPPAGES.TableExitPopup;

    using BraroDex.Views.Wallet;
    using Button = Xamarin.Forms.Button;

    public partial class CobraGameTable : ContentPage, IDisposable
    {
        #region Declarations

        private Grid MainGridLayout;

        private RelativeLayout MainRelativeLayout;

        private Image TableBackgroundImage;

        private Image MainTableBackgroundImage;

        private Image SponserLogo;

        /// <summary>
        /// Shared view model that the constructor and the other members write into. The constructor
        /// first reads it after all the helper calls, so it must be assigned by then; if it is
        /// still null, that read throws and the constructor's catch logs the error.
        /// </summary>
        private CobraGameTableViewModel ObjGameTablesViewModel;
        private NativeLabel lblTableId, lblHandnumber, lblCobraFees, lblTableName, lblTableMessage, lblNotificationMessage, lblTimerOntable;
        private NativeLabel lblCbrNo;
        /// <summary>
        /// One dealer button and ten deal-card images, the same count as the ten Player controls
        /// and the ten PlayerDealCard images.
        /// </summary>
        private Image DealerBtn, DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;
        private Image PlayerDealCard1, PlayerDealCard2, PlayerDealCard3, PlayerDealCard4, PlayerDealCard5, PlayerDealCard6, PlayerDealCard7, PlayerDealCard8, PlayerDealCard9, PlayerDealCard10;
        private Image RemoveCard, CardPick;
        private CSTCobraCard PickCard;
        private Grid PlayerControlSet;

        private CSTMultiTableTabBar MultiTableTabBarView;
        private CSTTableNotificationBox OBJTableNotificationBox;
        /// <summary>
        /// Ten seat controls kept as separate fields rather than an array, so any per-seat code has
        /// to name each one.
        /// </summary>
        private CSTCobraPlayerControl Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10;
        private ActionButtonVisibleConverter ObjConverter = new ActionButtonVisibleConverter();

        private Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;

        private Image IconChat, IconCobraHandHistory, IconHandHistoryDetails, IconWatcher;

        private CobraTableMenuOption objGameTableMenuOption;

        private CSTCobraCard CloseDeckCard;

        private CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        private OpacityConverter ObjOpacityConverter = new OpacityConverter();
        /// <summary>
        /// Both timers have a 1000 ms interval and are created but not started, so neither fires
        /// until Start is called or Enabled is set.
        /// </summary>
        private Timer TableNewGameWattingTimer = new Timer(1000);
        private Timer ConformStartGameTimer = new Timer(1000);
        /// <summary>
        /// Unlike the two timers above, this one has no initializer and stays null until it is
        /// assigned.
        /// </summary>
        private Timer TableWattingPlayersTimer;
        private GameTableSPONSERLOGOFromURL SetTableSponserLogo = new GameTableSPONSERLOGOFromURL();

        private TapGestureRecognizer TableBgRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer SettingIconRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer ChatIconRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer WatcherIconRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer HandHistoryRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer IconHandHistoryDetailsRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer SponserLogoRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer HelpRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer BottomMenuBGRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// This instance recognizes upward swipes only.
        /// </summary>
        private SwipeGestureRecognizer SwipeUpGeasture = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
        private TapGestureRecognizer AuthorizedToBuyInRecognizer = new TapGestureRecognizer();
        private TapGestureRecognizer ExclusiveTableRecognizer = new TapGestureRecognizer();

        private StackLayout StackDiscardedCards;
        /// <summary>
        /// Seven discarded-card controls, the same count as the DiscardedCardModel1 to
        /// DiscardedCardModel7 slots that DrawOpenDeckCards fills.
        /// </summary>
        private CSTCobraCard DiscardedCard1, DiscardedCard2, DiscardedCard3, DiscardedCard4, DiscardedCard5, DiscardedCard6, DiscardedCard7;
        #endregion

        #region Constructor

        private NativeLabel lblClosedDeck, lblDiscardedCards;

        private CollectionView CadrCollection;
        private StackLayout CardCollectionDropStack;
        private DropGestureRecognizer CardCollectiondropRecognizer;

        private StackLayout SelfDiscardDropStack;
        private DropGestureRecognizer SelfDiscarddropRecognizer;
        private CollectionView SelfDiscardCadrCollection;
        private StackLayout SelfDescardedStackLayout;

        private CSTNotificationBox TableNotifier;
        private CSTNoInternetView NoInterNetConnectionView;
        private CloseGameTableView ObjCloseGameTableView;

        private CobraWinnerPanel ObjCobraHandHistoryPanel;
        private CobraWinnerPanel ObjCobraHandDetailsPanel;

        private CobraWinnerPanel ObjCobraFinalReportPanel;

        private CobraFinalWinningPanel ObjCobraFinalWinnerPanel;

        private ShowOwnProfileDataForCobra ObjShowOwnProfileData;
        private ShowOtherProfileDataForCobra ObjShowOtherProfileData;
        private CSTWattcherBubbleChat WattcherChatMessageView;

        private TableWattchers ObjplayerWattchers;

        CobraGameTableSettingPopup ObjTableSetttings;

        private CSTGameTableSlideUpPanel slideUp;

        private ChatBox ObjChatBox;

        /// <summary>
        /// TempObj is kept in the dynamic field objTable, so member lookups on it are resolved at
        /// run time and a missing member fails only when it is used.
        /// </summary>
        public CobraGameTable(object TempObj)
        {
            try
            {
                this.objTable = TempObj;

                // Dark page background, RGB 19, 22, 25.
                this.BackgroundColor = Color.FromRgb(19, 22, 25);

                // Created before any builder helper runs, so a helper that reads ObjPlayerCards
                // gets an instance rather than null.
                ObjPlayerCards = new BraroDex.Models.PlayerCards();

                // Builder calls run in this fixed order. If one throws, every later call in the
                // try block, InitializeComponent included, is skipped and only the error is
                // logged.
                TableBackground();
                TableInfo();
                GameTablePanel();
              
                AddTableSponcerLogo();
                DealerButton();
                DealCards();
                RummyAddPlayerControls();
                RummyChatAndSettingIcon();
                AddPopups();
                EmojiMover();
                AddActionControl();
                AddCadrCollection();
                AddActionButtons();
                SubscribeMessages();
                AddSmallTableTabBar();

                // InitializeComponent runs between the two groups of helpers: after the table,
                // seat, popup and action-control builders, and before the close-deck,
                // discarded-card and panel builders.
                InitializeComponent();

                AddCloseDeckAndDiscardedCards();

                AddNotificationmessage();

                AddWattcherChat();
                AddDeclarePanel();
                AddReentryPanel();
                AddGameTablesReports();
               
                AddFinalWinnerPanel();

                AddGameMenuOPtion();

                // Start with IsVisibleIamback and IsVisiblePopMassage both false, and call
                // SetAnimationDuration(false) after all the panels are built.
                ObjGameTablesViewModel.IsVisibleIamback = false;
                ObjGameTablesViewModel.IsVisiblePopMassage = false;
               
                ObjGameTablesViewModel.SetAnimationDuration(false);

                // On iOS this keeps the page content inside the safe area, clear of the status bar
                // and screen cutouts; other platforms ignore the setting.
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            }
            catch (Exception ex)
            {
                // The error is only logged with its stack trace. The constructor still completes,
                // so the caller gets a page that may lack the parts after the failing call.
                ModCommon.TraceLog("Error RummyGameTableView " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region Variables
        public event PopupCloseDelegate PopupClose;

        public bool IsTourney = false;

        public BaseGameTable objBaseGameTable;
        public BaseGameTable objBaseGameTableAction;
        public BaseGameTable objBaseGameTablePrePlayeAction;
        public BaseGameTable objBaseGameTableAllCommandAction;
        public BaseGameTable objBaseGamePlayerAllCommandAction;

        private CSTCobraActionControl ActionControl;

        public List<int> PlayerPositionArray;

        /// <summary>
        /// These coordinate maps are keyed by int, are public and have no initializer, so they are
        /// null until assigned and readers must check before use.
        /// </summary>
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> TempPlayerDealerCoordinate;

        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate;

        public Dictionary<int, PlayerChipCoOrdinates> PlayerSeatCoordinate;

        /// <summary>
        /// These observable collections are created with the page, so they are non-null from
        /// construction on unless replaced, as they are public.
        /// </summary>
        public ObservableCollection<TableResult> tablePlayerList = new ObservableCollection<TableResult>();

        public ObservableCollection<TableWattcherinfo> tableWatcherList = new ObservableCollection<TableWattcherinfo>();

        TableExitPopup ObjTableExitPopup;

        private CobraDeclarePanel ObjPlayerDeclarePopup;
        private CobraReEntryPanel ObjReEntryPopup;
        private CobraHandHistory ObjPlayerHandHistory;
       
        public ObservableCollection<LastHandDetailsList> tablePlayerHandList = new ObservableCollection<LastHandDetailsList>();

        /// <summary>
        /// These pot maps start empty with the page. sidePotArray and splitPotList map an int key
        /// to a float, and moveSidePotArray maps an int to an int.
        /// </summary>
        public Dictionary<int, float> sidePotArray = new Dictionary<int, float>();
        public Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();

        public Dictionary<int, float> splitPotList = new Dictionary<int, float>();

        private PlayerCards ObjPlayerCards;
        /// <summary>
        /// Starts at 0 for a new page.
        /// </summary>
        private int SplitPotCount = 0;

        public string RefererID = String.Empty;
        private bool CreditPopupManually = false;

        Encryption ObjEncrypt = new Encryption();

        double currentHandRake = 0;
        int DealerSeatNo;

        bool IsReleaseMemory = false;

        /// <summary>
        /// Declared dynamic, it holds the constructor's TempObj with no compile-time type checks on
        /// its members.
        /// </summary>
        dynamic objTable;

        public bool IsBack;
        /// <summary>
        /// These counters all start at 0; they sit beside the waiting timers but are not tied to
        /// them here.
        /// </summary>
        private int NewGameWattingTimeCounter;
        private int WattingTimeCounter;
        private int ConformStartGameTimeCounter;
        private int AddCardCounter;
        #endregion

        #region  Game Menu Option

        /// <summary>
        /// Declare, discard and admin-restart buttons for the game menu, unassigned in this
        /// declaration.
        /// </summary>
        private CSTCustomButton BtnDeclare;
        private CSTCustomButton BtnDiscard;
        private CSTCustomButton AdminRestartTable;
        #endregion
    }
}
