using Newtonsoft.Json.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Base;
using BraroDex.Views.GameTables;
using BraroDex.Models.GameTable;
using BraroDex.Services;
using BraroDex.ViewModels.GameTableVisualizer;
using BraroDex.Views.GameTableVisualizer;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTableVisualizer
{
    /// <summary>
    /// Game Table Hand Visualizer Class , which contains all the Hand Visualizer Screen UI Elements.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region "UI ELement"

        /// <summary>
        /// Main Table Background Grid UI Element
        /// </summary>
        Grid MainGridLayout;
        /// <summary>
        /// Main Table Background Image
        /// </summary>
        Image MainTableBackgroundImage;
        /// <summary>
        /// Game Table Background Image
        /// </summary>
        Image TableBackgroundImage;
        /// <summary>
        /// Sponser Logo Image
        /// </summary>
        Image SponserLogo;
        /// <summary>
        /// Bomb Pot Image
        /// </summary>
        Image BombPotImage;
        #region "TableinfoUi" 
        /// <summary>
        /// Label for Rank Ui Element
        /// </summary>
        Label lblMyRank;
        /// <summary>
        /// Label for Tablename Ui Element
        /// </summary>
        Label lblTableName;
        /// <summary>
        /// Label for Blind Amount Ui Element
        /// </summary>
        Label lblBlinds;
        /// <summary>
        /// Label for hand number Ui Element
        /// </summary>
        Label lblHandnumber;
        /// <summary>
        /// Label for Rebuy Status Ui Element
        /// </summary>
        Label lblRebuy;
        /// <summary>
        /// Label for GPS Status Ui Element
        /// </summary>        
        Label lblGPS;
        Label LevelTime;
        /// <summary>
        /// Label for Player Name Ui Element
        /// </summary>
        Label PlayerName;
        /// <summary>
        /// Label for Main Pot Amount Ui Element
        /// </summary>
        Label lblMainPot;
        #endregion
        #region "Player chips"
        /// <summary>
        /// Main Pot Amount chip Ui Element
        /// </summary>
        CSTImageChip MainPot;
        /// <summary>
        /// Player Loss Chip Ui Element for first Player
        /// </summary>
        CSTImageChip PlayerChip1;
        /// <summary>
        /// Player Loss Chip Ui Element for Second Player
        /// </summary>
        CSTImageChip PlayerChip2;
        /// <summary>
        /// Player Loss Chip Ui Element for Thrid Player
        /// </summary>
        CSTImageChip PlayerChip3;
        /// <summary>
        /// Player Loss Chip Ui Element for Fourth Player
        /// </summary>
        CSTImageChip PlayerChip4;
        /// <summary>
        /// Player Loss Chip Ui Element for Fifth Player
        /// </summary>
        CSTImageChip PlayerChip5;
        /// <summary>
        /// Player Loss Chip Ui Element for Sixth Player
        /// </summary>
        CSTImageChip PlayerChip6;
        /// <summary>
        /// Player Loss Chip Ui Element for Seventh Player
        /// </summary>
        CSTImageChip PlayerChip7;
        /// <summary>
        /// Player Loss Chip Ui Element for Eighth Player
        /// </summary>
        CSTImageChip PlayerChip8;
        /// <summary>
        /// Player Loss Chip Ui Element for Ninth Player
        /// </summary>
        CSTImageChip PlayerChip9;
        /// <summary>
        /// Player Loss Chip Ui Element for Tenth Player
        /// </summary>
        CSTImageChip PlayerChip10;
        /// <summary>
        /// Side Pot Amount chip Ui Element for First Row
        /// </summary>
        CSTImageChip SidePot1;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Second Row
        /// </summary>
        CSTImageChip SidePot2;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Third Row
        /// </summary>
        CSTImageChip SidePot3;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Fourth Row
        /// </summary>
        CSTImageChip SidePot4;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Fifth Row
        /// </summary>
        CSTImageChip SidePot5;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Sixth Row
        /// </summary>
        CSTImageChip SidePot6;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Seventh Row
        /// </summary>
        CSTImageChip SidePot7;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Eighth Row
        /// </summary>
        CSTImageChip SidePot8;
        /// <summary>
        /// Side Pot Amount chip Ui Element for Nineth Row
        /// </summary>
        CSTImageChip SidePot9;
        #endregion
        /// <summary>
        /// Dealer Button Ui Element
        /// </summary>
        Image DealerBtn;
        #region"Deal cards to player's"
        /// <summary>
        /// Deal card Ui Element for first player.
        /// </summary>
        Image DealCards1;
        /// <summary>
        /// Deal card Ui Element for second player.
        /// </summary>
        Image DealCards2;
        /// <summary>
        /// Deal card Ui Element for Thrid Player.
        /// </summary>
        Image DealCards3;
        /// <summary>
        /// Deal card Ui Element for Four Player.
        /// </summary>
        Image DealCards4;
        /// <summary>
        /// Deal card Ui Element for Five Player.
        /// </summary>
        Image DealCards5;
        /// <summary>
        /// Deal card Ui Element for Six Player.
        /// </summary>
        Image DealCards6;
        /// <summary>
        /// Deal card Ui Element for Seven Player.
        /// </summary>
        Image DealCards7;
        /// <summary>
        /// Deal card Ui Element for Eight Player.
        /// </summary>
        Image DealCards8;
        /// <summary>
        /// Deal card Ui Element for Nine Player.
        /// </summary>
        Image DealCards9;
        /// <summary>
        /// Deal card Ui Element for Ten Player.
        /// </summary>
        Image DealCards10;
        #endregion

        #region "table cards"
        /// <summary>
        /// Community card 5 ui element.
        /// </summary>
        CSTImageFrame TableCard5;
        /// <summary>
        /// Community card 4 ui element.
        /// </summary>
        CSTImageFrame TableCard4;
        /// <summary>
        /// Community card 3 ui element.
        /// </summary>
        CSTImageFrame TableCard3;
        /// <summary>
        /// Community card 2 ui element.
        /// </summary>
        CSTImageFrame TableCard2;
        /// <summary>
        /// Community card 1 ui element.
        /// </summary>
        CSTImageFrame TableCard1;



        /// <summary>
        /// Player On Shown Hand 5th card ui element
        /// </summary>
        Image TableCard01;
        /// <summary>
        /// Player On Shown Hand 4th card ui element
        /// </summary>
        Image TableCard02;
        /// <summary>
        /// Player On Shown Hand 3rd card ui element
        /// </summary>
        Image TableCard03;
        /// <summary>
        /// Player On Shown Hand 2nd card ui element
        /// </summary>
        Image TableCard04;
        /// <summary>
        /// Player On Shown Hand 1st card ui element
        /// </summary>
        Image TableCard05;


        #region"Table RIT CARD Element"
        /// <summary>
        /// Community card 5 ui element For RIT.
        /// </summary>
        CSTImageFrame TableRITCard5;
        /// <summary>
        /// Community card 4 ui element For RIT.
        /// </summary>
        CSTImageFrame TableRITCard4;
        /// <summary>
        /// Community card 3 ui element  For RIT.
        /// </summary>
        CSTImageFrame TableRITCard3;
        /// <summary>
        /// Community card 2 ui element  For RIT.
        /// </summary>
        CSTImageFrame TableRITCard2;
        /// <summary>
        /// Community card 1 ui element For RIT.
        /// </summary>
        CSTImageFrame TableRITCard1;
        #endregion "
        #endregion "

        #region "PlayerSeats"
        /// <summary>
        /// playercontrolset ui element belongs to this grid.
        /// </summary>
        Grid playercontrolset;
        /// <summary>
        /// First Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player1;
        /// <summary>
        /// Second Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player2;
        /// <summary>
        /// Thrid Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player3;
        /// <summary>
        /// Fourth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player4;
        /// <summary>
        /// Fifth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player5;
        /// <summary>
        /// Sixth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player6;
        /// <summary>
        /// Seventh Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player7;
        /// <summary>
        /// Eighth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player8;
        /// <summary>
        /// Nineth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player9;
        /// <summary>
        /// Tenth Player ui element.
        /// </summary>
        CSTVisualizerPlayerControl Player10;

        #region "Visualizer move Emoji"
        /// <summary>
        /// Visualizer move Emoji for Player1.
        /// </summary>
        Image EmojiMover1;
        /// <summary>
        /// Visualizer move Emoji for Player2.
        /// </summary>
        Image EmojiMover2;
        /// <summary>
        /// Visualizer move Emoji for Player3.
        /// </summary>
        Image EmojiMover3;
        /// <summary>
        /// Visualizer move Emoji for Player4.
        /// </summary>
        Image EmojiMover4;
        /// <summary>
        /// Visualizer move Emoji for Player5.
        /// </summary>
        Image EmojiMover5;
        /// <summary>
        /// Visualizer move Emoji for Player6.
        /// </summary>
        Image EmojiMover6;
        /// <summary>
        /// Visualizer move Emoji for Player7.
        /// </summary>
        Image EmojiMover7;
        /// <summary>
        /// Visualizer move Emoji for Player8.
        /// </summary>
        Image EmojiMover8;
        /// <summary>
        /// Visualizer move Emoji for Player9.
        /// </summary>
        Image EmojiMover9;
        /// <summary>
        /// Visualizer move Emoji for Player10.
        /// </summary>
        Image EmojiMover10;
        #endregion 
        #endregion  
        #endregion
        #region "variables"
        GameTableVisualizerViewModel objGameTablesViewModel;
        OpacityConverter ObjOpacityConverter = new OpacityConverter();
        CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        GameTableSPONSERLOGOFromURL SetTableSponserLogo = new GameTableSPONSERLOGOFromURL();
        int Count = 1;
        string ActionButtons = string.Empty;
        public BaseGameTable objBaseGameTable;
        public BaseGameTable objBaseGameTableAllCommandAction;
        public BaseGameTable objBaseGamePlayerAllCommandAction;
        private List<int> PlayerPositionArray = new List<int>();
        /// <summary>
        /// Null until a MAXPLAYERS command fills it; dealer chip placement checks its count first.
        /// </summary>
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> TempPlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerSeatCoordinate;
        LastHandDetailsList CurrentHandDeatials;
        /// <summary>
        /// Pot amounts by pot number from SIDEPOT. Key 0 is read as the main pot when more than one
        /// pot exists.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, float> sidePotArray = new System.Collections.Generic.Dictionary<int, float>(); 
        public Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();

        /// <summary>
        /// Player Username that are playing along with playerself.
        /// </summary>
        string ShowMuckOtherUserName;
        /// <summary>
        /// Flag for IsTourney Or Cash Game.
        /// </summary>
        public bool IsTourney;
        /// <summary>
        /// Flag for IsAnonymous ON Or OFF.
        /// </summary>
        public bool IsAnonymous;
        /// <summary>
        /// Flag for IsAutoMuck.
        /// </summary>
        bool IsAutoMuck;
        /// <summary>
        /// Flag for whether its Ritable Table or not.
        /// </summary>
        bool IsRITTable;
        /// <summary>
        /// Flag for if its Omaha Table or not.
        /// </summary>
        bool IsOmahaTable;
        /// <summary>
        /// Flag for if its Statred Tourney and if its Texas Holdem Tourney.
        /// </summary>
        bool IsTexasTourney;
        /// <summary>
        /// Flag for if its Statred Tourney and if its Omaha Tourney.
        /// </summary>
        bool IsOmahaTourney;
        /// <summary>
        /// Flag for if its Statred Tourney and if its Omaha 5 Tourney.
        /// </summary>
        bool IsOmahaTable5;
        /// <summary>
        /// Flag for if its Statred Tourney and if its Omaha 6 Tourney.
        /// </summary>
        bool IsOmahaTable6;
        /// <summary>
        /// Flag for if its Statred Tourney and if its Omaha 7 Tourney.
        /// </summary>
        bool IsOmahaTable7;
        /// <summary>
        /// Flag for if Any Action Taken Or Not.
        /// </summary>
        bool IsActionTaken;
        public bool VisualizerOpenFromTable;
        private int levelChangeCounter = 0;
        private int tourneyCounter = 0;
        /// <summary>
        /// Shared by the level countdown and breaks. LEVELTIME and BREAKTIME swap which Elapsed
        /// handler it carries.
        /// </summary>
        private System.Timers.Timer levelChangeTimer;
        private System.Timers.Timer TournamentStartTimer;
        int SplitPotCount = 0;
        /// <summary>
        /// Keyed by the seat in SPLIPLAYERCHIP field 2; Add rejects a repeated seat.
        /// </summary>
        Dictionary<int, float> splitPotList = new System.Collections.Generic.Dictionary<int, float>();
        /// <summary>
        /// Held as long while the view model hand number is int.
        /// </summary>
        long HandNum = 0;
        double currentHandRake = 0;
        /// <summary>
        /// Set by POTCHIP, POTAMT and MOVEANTE; the last command wins.
        /// </summary>
        double ObjMainPot = 0;

        /// <summary>
        /// Minimum, maximum and current credit come from MAINCREDIT fields 2 to 4.
        /// </summary>
        AskCreditData ObjCreditData = new AskCreditData();
        int DealerSeatNo = 0;
        double defualtCardYLocation = 0;

        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer MenuIconRecognizer = new TapGestureRecognizer();
        public string RefererID = string.Empty;
        HandVisualizerDataList objTable;
        private bool IsExist;
        private bool OpenRITCardGroup1;
        private bool OpenRITCardGroup2;
        private bool OpenCardGroup1;
        private bool OpenCardGroup2;
        private bool isRoundCommand;
        private bool disposed;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        #endregion

        #region "Commnads"
        Image BtnPlay;
        Image BtnStop;
        Image BtnReplay;
        Image BtnForward;
        Image BtnBackward;
        Image BtnNext;
        Image BtnPrevious;
        Image IconMenu;
        Image IconClose;
        Label lblVisualizerSpeed;
        TapGestureRecognizer PreviousRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer BackwardRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer StopRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer PlayRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ReplayRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ForwardRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer NextRecognizer = new TapGestureRecognizer();
        #endregion
        /// <summary>
        /// Game Table Hand Visualizer Constructor 
        /// </summary>
        public GameTableHandVisualizer()
        {
            // Order matters: TableBackground creates MainGridLayout, which every later step adds
            // into. Children added later draw above earlier ones. Any exception stops the
            // remaining steps, and Content is never set.
            try
            {
                BackgroundColor = Xamarin.Forms.Color.FromRgb(0, 0, 0);
                TableBackground();
                AddBombPot();
                TableInfo();
                PlayerChips();
                PlayerSidePots();
                DealerButton();
                DealCards();
                AddCommunityCards();
                AddPlayerControls();
                EmojiMover();
                AddActionButtons();
                this.Content = MainGridLayout;

                // Keeps the layout inside the iOS safe area, clear of notches and the home
                // indicator.
                On<iOS>().SetUseSafeArea(true);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("CreateGameTable - Message = {0} , STACKSTARCE = {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Sets game-type flags from objTable.GameID, compared as a string. Flags are mostly only
        /// set and are not cleared first, so a second call can keep flags from an earlier type. An
        /// unknown ID changes no flag, but IsAnonymous is always copied. objTable must already be
        /// set, and nothing here catches a failure.
        /// </summary>
        public void SetGameType()
        { 
            switch (objTable.GameID)
            {
                case "2":
                    IsOmahaTable = true;
                    break;
                case "3":
                    IsOmahaTable = true;
                    break;
                case "14":
                    IsRITTable = true;
                    IsOmahaTable = true;
                    break;
                case "13":
                    IsRITTable = true;
                    break;
                case "8":
                    IsTourney = true;
                    IsTexasTourney = true;
                    break;
                case "9":
                    IsTourney = true;
                    IsTexasTourney = true;
                    break;
                case "10":
                    IsTourney = true;
                    IsOmahaTourney = true;
                    break;
                case "11":
                    IsTourney = true;
                    IsOmahaTourney = true;
                    break;
                case "18":
                    IsOmahaTable5 = true;
                    break;
                case "19":
                    IsRITTable = true;
                    IsOmahaTable5 = true;
                    break;
                case "21":
                    IsOmahaTable5 = true;
                    break;
                // The 6- and 7-card Omaha cases clear each other's flag; 23 and 25 also clear
                // IsRITTable.
                case "23":
                    IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    IsRITTable = false;
                    break;
                case "24":
                    IsRITTable = true;
                    IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    break;
                case "25":
                    IsOmahaTable7 = true;
                    IsOmahaTable6 = false;
                    IsRITTable = false;
                    break;
                case "26":
                    IsOmahaTable7 = true;
                    IsRITTable = true;
                    IsOmahaTable6 = false;
                    break;
               
            }
            IsAnonymous = objTable.IsAnonymous;
        }
        /// <summary>
        /// Needs MainGridLayout from TableBackground. Source and visibility follow the bound view
        /// model properties.
        /// </summary>
        public void AddBombPot()
        {
            try
            {
                // Pixel sizes are converted to dp so the image scales with the screen; it sits 330
                // px below center.
                BombPotImage = new Image()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(340),
                    HeightRequest = App.ConvertHeightPixelsToDp(84),
                    TranslationY = App.ConvertHeightPixelsToDp(330),
                };
                BombPotImage.SetBinding(Image.SourceProperty, "BombPotImage");
                BombPotImage.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleBombPot");
                Grid.SetRow(BombPotImage, 0);
                // Spanning both rows centers the image on the whole page rather than the top row.
                Grid.SetRowSpan(BombPotImage, 2);
                Grid.SetColumn(BombPotImage, 0);
                MainGridLayout.Children.Add(BombPotImage);
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error GameTable AddBombPot : " + ex.Message); }
        }

        /// <summary>
        /// Added Table Background Image
        /// </summary>
        public void TableBackground()
        {
            MainGridLayout = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Rows split the height 92:8; on a 1000 dp page that is 920 dp and 80 dp.
            MainGridLayout.RowDefinitions.Insert(0, new RowDefinition()
            {
                Height = new GridLength(92, GridUnitType.Star)
            });
            MainGridLayout.RowDefinitions.Insert(1, new RowDefinition()
            {
                Height = new GridLength(08, GridUnitType.Star)
            });
            MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition()
            {
                Width = new GridLength(100, GridUnitType.Star)
            });

            // Added first, so it lies beneath the table image and the logo.
            MainTableBackgroundImage = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
            };
            // The bound name gets .png appended, so felt becomes felt.png.
            MainTableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("MainTableBackground", BindingMode.Default, null, null, "{0}.png"));
            Grid.SetRow(MainTableBackgroundImage, 0);
            Grid.SetRowSpan(MainTableBackgroundImage, 2);
            Grid.SetColumn(MainTableBackgroundImage, 0);

            MainGridLayout.Children.Add(MainTableBackgroundImage);

            // Sized as a 1080 by 1920 px frame converted to dp; AspectFit keeps the image ratio
            // inside it.
            TableBackgroundImage = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = App.ConvertHeightPixelsToDp(1920),
                WidthRequest = App.ConvertWidthPixelsToDp(1080),
            };
            TableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", BindingMode.Default, null, null, "{0}.png"));
             
            Grid.SetRow(TableBackgroundImage, 0);
            Grid.SetRowSpan(TableBackgroundImage, 2);
            Grid.SetColumn(TableBackgroundImage, 0);

            MainGridLayout.Children.Add(TableBackgroundImage);
             
            //Sponser Logo Insert. 
            SponserLogo = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.ConvertWidthPixelsToDp(558),
                HeightRequest = App.ConvertHeightPixelsToDp(131),
                TranslationY = -App.ConvertHeightPixelsToDp(70)
            };
            // The logo source passes through SetTableSponserLogo as converter; the image is
            // shifted 70 px above center.
            SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", BindingMode.Default, SetTableSponserLogo));
            Grid.SetRow(SponserLogo, 0);
            Grid.SetRowSpan(SponserLogo, 2);
            Grid.SetColumn(SponserLogo, 0);

            MainGridLayout.Children.Add(SponserLogo);
        }
    }
}
