/*
 * Keeps the state of one card-game table for a Xamarin.Forms view and talks to the game server
 * over a CobraSocketManager socket. Lines from the server are split, queued in MessageQueue and
 * handled one at a time by ProcessAllCommands. Each command updates bound properties, raises one
 * of the UpdateGameTable events with a seat number, or calls an Action the view has assigned. The
 * player's hand lives in the flat CardItems list. GroupedCobraCards is rebuilt from it by
 * GroupName after every change, and taps, drags and the discard button turn into tab-separated
 * commands sent back to the server. Queue processing stops while IsAnimating is true; the
 * SetAnimationDuration overloads set the flag and restart the queue. A heartbeat task, a
 * three-second timer and the Disconnected handler share two flags so that only one of them starts
 * a reconnect.
 */
using BraroDex.Models;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CobraGameTable;
using BraroDex.Views;
using BraroDex.Views.Rummy;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using LanmeRen.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.Views.GameTables.CobraGameTable;

namespace BraroDex.ViewModels.GameTables
{
    /// <summary>
    /// Table settings such as GameID, tableid, MoneyType, MySeatNo, SessionID and the blind and
    /// stake values come from the Table base class. This class fills them in from the constructor
    /// argument and from server commands. It raises PropertyChanged itself through
    /// OnPropertyChanged and SetProperty at the end of the class.
    /// </summary>
    public class CobraGameTableViewModel : Table, INotifyPropertyChanged
    {
        public event ExitTable CloseBtnClicked;
        public event WINNERSendCommand WINNEROperations;
        public Action AnimateCallOut;
        public Action StartProgressBar;
        public Action StartOpenCardAnimation;
        public bool ismoveDealer;

        /// <summary>
        /// The view assigns these callbacks. Most of them are called directly rather than with ?.,
        /// so they must be set before the first server line is handled. If one is missing, the call
        /// throws inside ProcessAllCommands, the per-command catch logs it, and the rest of that
        /// command's steps are skipped.
        /// </summary>
        public Action OpenPlayerSeatControlAction;
        public Action SetPlayerSeatControlAction;
        public Action<string[], string> ReserveAction;
        public Action<string[]> MarkReserveAction;
        public Action<int, bool> SetReserveUnReserveAction;
        public Action<string[]> SetPlayerCardsAnimationAction;
        public Action<int, string[]> ShowPlayerCards;
        public Action SetClearTableAction;
        public Action SetClearTableActionWithAnimation;
        public Action<int[]> SetDrawOpenDeckCards;
        public Action<bool> NoInternetConnection;
        public Action<bool> IsTourneyWatcher;
        public Action<bool> SetDefaultSponserSize;
        public Action<bool> GettingGpsLocationLodder;
        public Action<string, string[]> SetAllPlayerAction;
        public Action<string> SetPlayerActionButtons;
        public ICommand Animate { get; protected set; }
        public ICommand StartProgress { get; protected set; }
        public ICommand OpenCardAnimation { get; protected set; }

        /// <summary>
        /// The player's hand in display order. It is the source from which GroupedCobraCards is
        /// rebuilt each time. Changing items in place does not raise a "CardItems" change on its
        /// own, so the handlers call OnPropertyChanged("CardItems") by hand after each edit.
        /// </summary>
        private ObservableCollection<CobraCard> _Carditems = new ObservableCollection<CobraCard>();
        private Thickness _ZeroThikness = new Thickness(0);
        Thickness _CardThikness = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// Deck card sizes come from ModCommon at construction. Footer sizes are pixel values
        /// turned into device-independent units by App.
        /// </summary>
        private double _CollectionCardImageHeight = ModCommon.GetRummyDeckCardHeight();
        private double _CollectionCardImageWidth = ModCommon.GetRummyDeckCardWidth();
        private double _FooterCardImageHeight = App.ConvertWidthPixelsToDp(238);
        private double _FooterCardImageWidth = App.ConvertHeightPixelsToDp(152);
        public bool isCloseApplication = false;
        public bool isStandup = false;
        public bool IsFocusOnTable = false;
        public bool IsFold = false;
        /// <summary>
        /// Per-session counters. In this class, WINNER increments TotalWinnerCount when the winner
        /// named in the command is the logged-in user.
        /// </summary>
        public double TotalHndCount = 0;
        public double BigBlindCount = 0;
        public double SmallBlindCount = 0;
        public double TotalFoldCount = 0;
        public double TotalFlopCount = 0;
        public double TotalWinnerCount = 0;
        /// <summary>
        /// The four notification channels to the view. UpdateGameTableAllCommands carries
        /// table-wide commands with seat 0. UpdateGameTablePlayerCommands carries a seat number
        /// taken from the command. UpdateGameTableMove is raised for MOVE. UpdateGameTable is
        /// called without ?. in OPENDECK, CLOSEDDECK and PLAYERCARDS, so it needs a subscriber.
        /// </summary>
        public event BraroDex.Views.GameTables.NotifyChildDelegate UpdateGameTable;
        public event BraroDex.Views.GameTables.NotifyChildDelegate UpdateGameTableMove;
        public event BraroDex.Views.GameTables.NotifyChildDelegate UpdateGameTableAllCommands;
        public event BraroDex.Views.GameTables.NotifyChildDelegate UpdateGameTablePlayerCommands;
        private ObservableCollection<CobraGroup> _groupedCobraCards = new ObservableCollection<CobraGroup>();
        public bool IsGameTabActive = false;
        /// <summary>
        /// ActionButtons is the button list shown now. PlayeActionButtons holds the last list
        /// granted by the server, so a card tap can put back the buttons that a discard cleared.
        /// </summary>
        private string _ActionButtons = "";
        private string _PlayeActionButtons = "";
        private string _HistoryUniqueCode = "";
        /// <summary>
        /// Assigning a new collection raises the change. Adding, removing or inserting items relies
        /// on the explicit OnPropertyChanged calls made by the callers.
        /// </summary>
        public ObservableCollection<CobraCard> CardItems
        {
            get
            {
                return _Carditems;
            }
            set
            {
                _Carditems = value;
                OnPropertyChanged("CardItems");
            }
        }
        public Thickness ZeroThikness
        {
            get { return _ZeroThikness; }
            set
            {
                _ZeroThikness = value;
                OnPropertyChanged("ZeroThikness");
            }
        }
        public Thickness CardThikness
        {
            get { return _CardThikness; }
            set
            {
                _CardThikness = value;
                OnPropertyChanged("CardThikness");
            }
        }
        public double CollectionCardImageHeight
        {
            get { return _CollectionCardImageHeight; }
            set
            {
                _CollectionCardImageHeight = value;
                OnPropertyChanged("CollectionCardImageHeight");
            }
        }
        public double CollectionCardImageWidth
        {
            get { return _CollectionCardImageWidth; }
            set
            {
                _CollectionCardImageWidth = value;
                OnPropertyChanged("CollectionCardImageWidth");
            }
        }
        public double FooterCardImageHeight // for chnge the size of dragable card when draging to make the order
        {
            get { return _FooterCardImageHeight; }
            set
            {
                _FooterCardImageHeight = value;
                OnPropertyChanged("FooterCardImageHeight");
            }
        }
        public double FooterCardImageWidth // for chnge the size of dragable card when draging to make the order
        {
            get { return _FooterCardImageWidth; }
            set
            {
                _FooterCardImageWidth = value;
                OnPropertyChanged("FooterCardImageWidth");
            }
        }
        /// <summary>
        /// The setter also sets each card's margin. Within every group, the last card gets
        /// ZeroThikness and every earlier card gets CardThikness, so any change to those Thickness
        /// values only shows after the next rebuild.
        /// </summary>
        public ObservableCollection<CobraGroup> GroupedCobraCards
        {
            get { return _groupedCobraCards; }
            set
            {
                _groupedCobraCards = value;
                if (_groupedCobraCards != null)
                {
                    foreach (var group in _groupedCobraCards)
                    {
                        for (int i = 0; i < group.Count; i++)
                        {
                            // Example: a group of three cards gives CardThikness to the cards at
                            // index 0 and 1, and ZeroThikness to the card at index 2 (Count − 1).
                            group[i].CardMargin = i == group.Count - 1 ? ZeroThikness : CardThikness;
                        }
                    }
                }
                OnPropertyChanged("GroupedCobraCards");
            }
        }
        public string ActionButtons
        {
            get { return _ActionButtons; }
            set
            {
                SetProperty(ref _ActionButtons, value);
            }
        }
        public string PlayeActionButtons
        {
            get { return _PlayeActionButtons; }
            set
            {
                SetProperty(ref _PlayeActionButtons, value);
            }
        }
        public string HistoryUniqueCode
        {
            get { return _HistoryUniqueCode; }
            set
            {
                SetProperty(ref _HistoryUniqueCode, value);
            }
        }
        /// <summary>
        /// These placeholder cards carry fixed CardIDs so that OnItemTappedCommandExecuted can tell
        /// deck slots from hand cards. IDs DISCARDEDCARD1 to DISCARDEDCARD7 are matched there as
        /// open-deck slots.
        /// </summary>
        private CobraCard _discardedCardModel = new CobraCard
        {
            CardID = "ADDTOSELFDISCARD",
        };
        private CobraCard _CardCollectionModel = new CobraCard
        {
            CardID = "ADDTOCARDCOLLECTION",
        };
        private CobraCard _discardedCardModel1 = new CobraCard
        {
            CardID = "DISCARDEDCARD1",
        };
        private CobraCard _discardedCardModel2 = new CobraCard
        {
            CardID = "DISCARDEDCARD2",
        };
        private CobraCard _discardedCardModel3 = new CobraCard
        {
            CardID = "DISCARDEDCARD3",
        };
        private CobraCard _discardedCardModel4 = new CobraCard
        {
            CardID = "DISCARDEDCARD4",
        };
        private CobraCard _discardedCardModel5 = new CobraCard
        {
            CardID = "DISCARDEDCARD5",
        };
        private CobraCard _discardedCardModel6 = new CobraCard
        {
            CardID = "DISCARDEDCARD6",
        };
        private CobraCard _discardedCardModel7 = new CobraCard
        {
            CardID = "DISCARDEDCARD7",
        };
        /// <summary>
        /// The starting width of the open-deck strip is one deck card plus 5 pixels converted on
        /// each axis. The TBLCARDS command recomputes it from the number of open cards.
        /// </summary>
        private double _StackDiscardedCardsWidth = (ModCommon.GetRummyDeckCardWidth() * 1) + App.ConvertWidthPixelsToDp(5) + App.ConvertHeightPixelsToDp(5);

        public CobraCard DiscardedCardModel
        {
            get { return _discardedCardModel; }
            set
            {
                _discardedCardModel = value;
                OnPropertyChanged("DiscardedCardModel");
            }
        }
        public CobraCard CardCollectionModel
        {
            get { return _CardCollectionModel; }
            set
            {
                _CardCollectionModel = value;
                OnPropertyChanged("CardCollectionModel");
            }
        }
        public CobraCard DiscardedCardModel1
        {
            get { return _discardedCardModel1; }
            set
            {
                _discardedCardModel1 = value;
                OnPropertyChanged("DiscardedCardModel1");
            }
        }
        public CobraCard DiscardedCardModel2
        {
            get { return _discardedCardModel2; }
            set
            {
                _discardedCardModel2 = value;
                OnPropertyChanged("DiscardedCardModel2");
            }
        }
        public CobraCard DiscardedCardModel3
        {
            get { return _discardedCardModel3; }
            set
            {
                _discardedCardModel3 = value;
                OnPropertyChanged("DiscardedCardModel3");
            }
        }
        public CobraCard DiscardedCardModel4
        {
            get { return _discardedCardModel4; }
            set
            {
                _discardedCardModel4 = value;
                OnPropertyChanged("DiscardedCardModel4");
            }
        }
        public CobraCard DiscardedCardModel5
        {
            get { return _discardedCardModel5; }
            set
            {
                _discardedCardModel5 = value;
                OnPropertyChanged("DiscardedCardModel5");
            }
        }
        public CobraCard DiscardedCardModel6
        {
            get { return _discardedCardModel6; }
            set
            {
                _discardedCardModel6 = value;
                OnPropertyChanged("DiscardedCardModel6");
            }
        }
        public CobraCard DiscardedCardModel7
        {
            get { return _discardedCardModel7; }
            set
            {
                _discardedCardModel7 = value;
                OnPropertyChanged("DiscardedCardModel7");
            }
        }
        private bool _isDiscardedCard1Visible, _isDiscardedCard2Visible, _isDiscardedCard3Visible, _isDiscardedCard4Visible, _isDiscardedCard5Visible, _isDiscardedCard6Visible, _isDiscardedCard7Visible;
        public bool DiscardedCard1Visible
        {
            get { return _isDiscardedCard1Visible; }
            set
            {
                _isDiscardedCard1Visible = value;
                OnPropertyChanged("DiscardedCard1Visible");
            }
        }
        public bool DiscardedCard2Visible
        {
            get { return _isDiscardedCard2Visible; }
            set
            {
                _isDiscardedCard2Visible = value;
                OnPropertyChanged("DiscardedCard2Visible");
            }
        }
        public bool DiscardedCard3Visible
        {
            get { return _isDiscardedCard3Visible; }
            set
            {
                _isDiscardedCard3Visible = value;
                OnPropertyChanged("DiscardedCard3Visible");
            }
        }
        public bool DiscardedCard4Visible
        {
            get { return _isDiscardedCard4Visible; }
            set
            {
                _isDiscardedCard4Visible = value;
                OnPropertyChanged("DiscardedCard4Visible");
            }
        }
        public bool DiscardedCard5Visible
        {
            get { return _isDiscardedCard5Visible; }
            set
            {
                _isDiscardedCard5Visible = value;
                OnPropertyChanged("DiscardedCard5Visible");
            }
        }
        public bool DiscardedCard6Visible
        {
            get { return _isDiscardedCard6Visible; }
            set
            {
                _isDiscardedCard6Visible = value;
                OnPropertyChanged("DiscardedCard6Visible");
            }
        }
        public bool DiscardedCard7Visible
        {
            get { return _isDiscardedCard7Visible; }
            set
            {
                _isDiscardedCard7Visible = value;
                OnPropertyChanged("DiscardedCard7Visible");
            }
        }

        /// <summary>
        /// SORTEDCARDS switches these deck areas on once a hand has been dealt. TBLCARDS also
        /// switches on the closed deck and the discard stack.
        /// </summary>
        private bool _isClosedDeckVisible, _isStackDiscardedCardsVisible, _isCardCollectionVisible;
        public bool IsClosedDeckVisible
        {
            get { return _isClosedDeckVisible; }
            set
            {
                _isClosedDeckVisible = value;
                OnPropertyChanged("IsClosedDeckVisible");
            }
        }
        public bool IsStackDiscardedCardsVisible
        {
            get { return _isStackDiscardedCardsVisible; }
            set
            {
                _isStackDiscardedCardsVisible = value;
                OnPropertyChanged("IsStackDiscardedCardsVisible");
            }
        }
        /// <summary>
        /// Bound width of the open-deck strip. Only TBLCARDS changes it after construction, scaling
        /// it by the number of filled slots.
        /// </summary>
        public double StackDiscardedCardsWidth
        {
            get { return _StackDiscardedCardsWidth; }
            set
            {
                _StackDiscardedCardsWidth = value;
                OnPropertyChanged("StackDiscardedCardsWidth");
            }
        }
        public bool IsCardCollectionVisible
        {
            get { return _isCardCollectionVisible; }
            set
            {
                _isCardCollectionVisible = value;
                OnPropertyChanged("IsCardCollectionVisible");
            }
        }

        private bool _IsVisiblePickCardAnimation;
        public bool IsVisiblePickCardAnimation
        {
            get { return _IsVisiblePickCardAnimation; }
            set
            {
                _IsVisiblePickCardAnimation = value;
                OnPropertyChanged("IsVisiblePickCardAnimation");
            }
        }
        private bool _IsVisibleTableNotificationMessage;
        /// <summary>
        /// THISHAND sets _ThisHandId, and WINNER copies it into _PrevHandId. POTAMT sets
        /// _PotAmount.
        /// </summary>
        private double _ThisHandId;
        private double _PrevHandId;
        private double _PotAmount;
        private bool _IsVisibleTableMessage;
        private string _TableWattingTimeText = "";
        private string _TableNotificationmessages = "";
        public string TableWattingTimeText
        {
            get { return _TableWattingTimeText; }
            set
            {
                SetProperty(ref _TableWattingTimeText, value);
            }
        }
        public string TableNotificationmessages
        {
            get { return _TableNotificationmessages; }
            set
            {
                SetProperty(ref _TableNotificationmessages, value);
            }
        }
        private string _Tablemessages = "";
        public string Tablemessages
        {
            get { return _Tablemessages; }
            set
            {
                SetProperty(ref _Tablemessages, value);
            }
        }
        public bool IsVisibleTableNotificationMessage
        {
            get { return _IsVisibleTableNotificationMessage; }
            set
            {
                SetProperty(ref _IsVisibleTableNotificationMessage, value);
            }
        }
        public double ThisHandId
        {
            get
            {
                return _ThisHandId;
            }
            set
            {
                SetProperty(ref _ThisHandId, value);
            }
        }
        public double PrevHandId
        {
            get
            {
                return _PrevHandId;
            }
            set
            {
                SetProperty(ref _PrevHandId, value);
            }
        }
        public double PotAmount
        {
            get
            {
                return _PotAmount;
            }
            set
            {
                SetProperty(ref _PotAmount, value);
            }
        }
        public bool IsVisibleTableMessage
        {
            get { return _IsVisibleTableMessage; }
            set
            {
                SetProperty(ref _IsVisibleTableMessage, value);
            }
        }

        /// <summary>
        /// Drop-target flags. OnDragOverCommandExecuted sets them while a card is dragged, and
        /// OnItemDrop or OnDropCompleted clears all three.
        /// </summary>
        private bool _IsVisibleAddNewGroup, _IsVisibleAddNewGrouptoDiscard, _IsVisibleAddNewGrouptoCard;
        public bool IsVisibleAddNewGroup
        {
            get { return _IsVisibleAddNewGroup; }
            set
            {
                SetProperty(ref _IsVisibleAddNewGroup, value);
            }
        }
        public bool IsVisibleAddNewGrouptoDiscard
        {
            get { return _IsVisibleAddNewGrouptoDiscard; }
            set
            {
                SetProperty(ref _IsVisibleAddNewGrouptoDiscard, value);
            }
        }
        public bool IsVisibleAddNewGrouptoCard
        {
            get { return _IsVisibleAddNewGrouptoCard; }
            set
            {
                SetProperty(ref _IsVisibleAddNewGrouptoCard, value);
            }
        }
        /// <summary>
        /// Each command object is created the first time its getter runs and reused after that, so
        /// bindings keep the same instance.
        /// </summary>
        ICommand _dragOverCommand;
        public ICommand DragOverCommand
        {
            get
            {
                if (_dragOverCommand == null)
                {
                    _dragOverCommand = new Command<CobraCard>(OnDragOverCommandExecuted);
                }
                return _dragOverCommand;
            }
        }
        /// <summary>
        /// The parameter is a pair: Item1 is the dragged card and Item2 is the card it was dropped
        /// on.
        /// </summary>
        ICommand _itemDropCommand;
        public ICommand ItemDropCommand
        {
            get
            {
                if (_itemDropCommand == null)
                {
                    _itemDropCommand = new Command<Tuple<CobraCard, CobraCard>>(OnItemDrop);
                }
                return _itemDropCommand;
            }
        }
        ICommand _ItemTappedCommand;
        public ICommand ItemTappedCommand
        {
            get
            {
                if (_ItemTappedCommand == null)
                {
                    _ItemTappedCommand = new Command<CobraCard>(OnItemTappedCommandExecuted);
                }
                return _ItemTappedCommand;
            }
        }
        ICommand _DragStartingCommand;
        public ICommand DragStartingCommand
        {
            get
            {
                if (_DragStartingCommand == null)
                {
                    _DragStartingCommand = new Command<DragStartingEventArgs>(OnDragStarting);
                }
                return _DragStartingCommand;
            }
        }
        ICommand _DragCompletedCommand;
        public ICommand DragCompletedCommand
        {
            get
            {
                if (_DragCompletedCommand == null)
                {
                    _DragCompletedCommand = new Command<DropCompletedEventArgs>(OnDropCompleted);
                }
                return _DragCompletedCommand;
            }
        }
        ICommand _PlayerActionCommand;
        public ICommand PlayerActionCommand
        {
            get
            {
                if (_PlayerActionCommand == null)
                {
                    _PlayerActionCommand = new Command<string>(OnPlayerActionCommands);
                }
                return _PlayerActionCommand;
            }
        }
        #region Take ACtion
        /// <summary>
        /// Turns a tap into a server command, chosen by the tapped card's CardID. Any tap then
        /// rebuilds GroupedCobraCards so the view reflects selection changes.
        /// </summary>
        private void OnItemTappedCommandExecuted(CobraCard TapedCard)
        {
            #region CARDS TAPED ON CLOSED / OPEN DECK

            try
            {
                // Deck slots are recognised by their sentinel IDs. Hand cards carry numeric IDs
                // given by SORTEDCARDS, OPENDECK, CLOSEDDECK or ResetCardID, so they fall to the
                // default branch.
                switch (TapedCard.CardID)
                {
                    case "DISCARDEDCARD1":
                    case "DISCARDEDCARD2":
                    case "DISCARDEDCARD3":
                    case "DISCARDEDCARD4":
                    case "DISCARDEDCARD5":
                    case "DISCARDEDCARD6":
                    case "DISCARDEDCARD7":
                        // Commands are only sent when the user holds a seat. Watchers have
                        // MySeatNo at -1 or 0.
                        if (MySeatNo > 0)
                        {
                            // The card token is the part of the image name between the first
                            // underscore and the next underscore or dot. For an image named
                            // x_23.png, it sends OPENDECK, the seat number and 23.
                            CobraSocketManager.SendAsync(string.Format("OPENDECK\t{0}\t{1}\n", MySeatNo, TapedCard.ImageSource1.Split(new char[] { '_', '.' })[1]));
                        }
                        break;
                    // A tap on the closed deck sends only the seat number. The drawn card comes
                    // back later in the server's CLOSEDDECK reply.
                    case "CLOSEDDECK":
                        if (MySeatNo > 0)
                        {
                            CobraSocketManager.SendAsync(string.Format("CLOSEDDECK\t{0}\n", MySeatNo));
                        }
                        break;
                    // IsSelectedCard is read after the tap and is not changed here. A selected
                    // card sends CHECKEDCARD and an unselected one sends UNCHECKEDCARD, each with
                    // the same image-name token.
                    default:
                        if (TapedCard.IsSelectedCard)
                        {
                            if (MySeatNo > 0)
                            {
                                CobraSocketManager.SendAsync(string.Format("CHECKEDCARD\t{0}\n", TapedCard.ImageSource1.Split('_')[1].Split('.')[0]));
                            }
                        }
                        else
                        {
                            if (MySeatNo > 0)
                            {
                                CobraSocketManager.SendAsync(string.Format("UNCHECKEDCARD\t{0}\n", TapedCard.ImageSource1.Split('_')[1].Split('.')[0]));
                            }
                        }
                        // Puts back the button list the server last granted. A discard clears
                        // ActionButtons, so selecting cards again brings the buttons back.
                        ActionButtons = PlayeActionButtons;
                        SetPlayerActionButtons.Invoke(ActionButtons);
                        OnPropertyChanged("CardItems");
                        break;
                }
                OnPropertyChanged("CardItems");
                // GroupBy keeps groups in the order each GroupName first appears in CardItems, and
                // cards within a group keep their CardItems order.
                GroupedCobraCards = new ObservableCollection<CobraGroup>(
                CardItems.GroupBy(card => card.GroupName)
                    .Select(group => new CobraGroup(group.Key, group)));
                OnPropertyChanged("GroupedCobraCards");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel OnItemTappedCommandExecuted : " + ex.Message.ToString());
            }
            #endregion
        }
        /// <summary>
        /// Handles the player action buttons. Only the "DISCARD" action is acted on; any other
        /// string does nothing.
        /// </summary>
        private void OnPlayerActionCommands(string Action)
        {
            try
            {
                if (Action == "DISCARD")
                {
                    string discards = "";
                    // Joins the tokens of all selected cards. For example, selected images a_5.png
                    // and a_17.png give "5,17".
                    discards = string.Join(",",
                    CardItems.Where(card => card.IsSelectedCard)
                      .Select(card => card.ImageSource1.Split(new char[] { '_', '.' })[1]));
                    // An empty selection gives an empty string, so the user gets a toast and
                    // nothing is sent.
                    if (discards.Length >= 1)
                    {
                        // Both button lists are cleared before sending. The server then answers
                        // with VALIDGROUP, which removes the cards, or INVALIDGROUP, which
                        // restores the buttons.
                        ActionButtons = PlayeActionButtons = "";
                        SetPlayerActionButtons.Invoke(ActionButtons);
                        this.CobraSocketManager.SendAsync(string.Format("DISCARD\t{0}\t{1}\n", MySeatNo, discards));
                    }
                    else
                        CustomToast.CustomeTableAlert("Select at least one card for discard.", -160);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel OnPlayerActionCommands : " + ex.Message.ToString());
            }
        }
        #endregion
        #region Drag And Drop Commands
        /// <summary>
        /// Shows drop targets while a card hovers. Dragging a card that is not in DISGROUP offers
        /// the discard target. A DISGROUP card offers the hand target only when the hand is empty.
        /// </summary>
        private void OnDragOverCommandExecuted(CobraCard dragOverCard)
        {
            try
            {
                if (dragOverCard != null)
                {
                    if (dragOverCard.GroupName != "DISGROUP")
                    {
                        IsVisibleAddNewGrouptoDiscard = true;
                    }
                    else if (CardItems.Count < 1)
                    {
                        IsVisibleAddNewGrouptoCard = true;
                    }
                }
                // The add-new-group target is offered only while fewer than five groups exist.
                if (GroupedCobraCards.Count < 5)
                {
                    IsVisibleAddNewGroup = true;
                }
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Reorders the hand or moves a card to another group, then rebuilds the groups. The drag
        /// visuals and drop targets are reset first, so they clear even when nothing moves.
        /// </summary>
        private void OnItemDrop(Tuple<CobraCard, CobraCard> parameter)
        {
            try
            {
                //parameter 1 always be the dragged card and 2 be the dropped card
                var draggedCard = parameter.Item1;
                var droppedCard = parameter.Item2;
                FooterCardImageHeight = 0;
                FooterCardImageWidth = 0;
                IsVisibleAddNewGroup = false;
                IsVisibleAddNewGrouptoDiscard = false;
                IsVisibleAddNewGrouptoCard = false;
                // Nothing moves when either card is missing or a card is dropped on itself.
                if (draggedCard == null || droppedCard == null || draggedCard == droppedCard)
                {
                    return; // Don't do anything if no cards are being dragged, or if the dragged card is dropped on itself
                }
                // Both indexes are read before removal, so the dragged card lands at the target's
                // old index. Example: in [A,B,C,D], dragging A onto C gives target 2. After
                // removing A, the list is [B,C,D], and inserting at 2 gives [B,C,A,D]. Dragging D
                // onto B gives [A,D,B,C].
                if (draggedCard.GroupName == droppedCard.GroupName)
                {
                    int sourceIndex = CardItems.IndexOf(draggedCard);
                    int targetIndex = CardItems.IndexOf(droppedCard);

                    CardItems.RemoveAt(sourceIndex);
                    OnPropertyChanged("CardItems");
                    CardItems.Insert(targetIndex, draggedCard);
                    OnPropertyChanged("CardItems");
                }
                else
                {
                    // Moving across groups first gives the card the target's GroupName and then
                    // does the same remove-and-insert. The card therefore joins that group next to
                    // the target.
                    draggedCard.GroupName = droppedCard.GroupName;
                    int sourceIndex = CardItems.IndexOf(draggedCard);
                    int targetIndex = CardItems.IndexOf(droppedCard);

                    CardItems.RemoveAt(sourceIndex);
                    OnPropertyChanged("CardItems");
                    CardItems.Insert(targetIndex, draggedCard);
                    OnPropertyChanged("CardItems");
                }
                OnPropertyChanged("CardItems");
                GroupedCobraCards = new ObservableCollection<CobraGroup>(
                CardItems.GroupBy(card => card.GroupName)
                    .Select(group => new CobraGroup(group.Key, group)));
                OnPropertyChanged("GroupedCobraCards");
            }
            catch (Exception ex)
            {
                // On any failure the groups are still rebuilt from CardItems, so the view does not
                // keep a half-applied layout.
                ModCommon.TraceLog("Error CobraGameTableViewModel OnItemDropped : " + ex.Message.ToString() + " STACKSTRACE : " + ex.StackTrace);
                OnPropertyChanged("CardItems");
                GroupedCobraCards = new ObservableCollection<CobraGroup>(
                CardItems.GroupBy(card => card.GroupName)
                    .Select(group => new CobraGroup(group.Key, group)));
                OnPropertyChanged("GroupedCobraCards");
            }
            OnPropertyChanged("GroupedCobraCards");
        }
        private void OnDragStarting(DragStartingEventArgs e)
        {
        }
        /// <summary>
        /// Renames groups "1", "2", … in their current display order in GroupedCobraCards. Cards in
        /// the third group all get GroupName "3".
        /// </summary>
        void ResetGroupName()
        {
            try
            {
                int count = 0;
                foreach (var group in GroupedCobraCards)
                {
                    count++;
                    foreach (var card in group)
                    {
                        card.GroupName = Convert.ToString(count);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel ResetGroupName : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Gives every hand card a running numeric CardID starting at 1, across groups in
        /// first-appearance order. Numeric IDs keep hand cards out of the deck-slot cases in the
        /// tap handler.
        /// </summary>
        public void ResetCardID()
        {
            try
            {
                int count = 1;
                foreach (var group in CardItems.GroupBy(card => card.GroupName))
                {
                    foreach (var card in group)
                    {
                        card.CardID = Convert.ToString(count);
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel ResetCardID : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Called when a drag ends. It clears the drag visuals and drop targets the same way
        /// OnItemDrop does, which covers drops that land on no card.
        /// </summary>
        private void OnDropCompleted(DropCompletedEventArgs e)
        {
            try
            {
                FooterCardImageHeight = 0;
                FooterCardImageWidth = 0;
                IsVisibleAddNewGroup = false;
                IsVisibleAddNewGrouptoDiscard = false;
                IsVisibleAddNewGrouptoCard = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel OnDropCompleted : " + ex.Message.ToString());
            }
        }
        #endregion
        #region GLOBAL DECLERATION
        /// <summary>
        /// Cancelled by CloseSocketConnection. This stops pending delays in
        /// SetAnimationDuration(int) and DelayActionAsync; their catch blocks log the cancellation.
        /// </summary>
        public CancellationTokenSource TokenSource = new CancellationTokenSource();
        /// <summary>
        /// Socket callbacks add to the queue and ProcessAllCommands takes from it. The concurrent
        /// queue lets these two sides run on different threads.
        /// </summary>
        public ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();
        private readonly int _interval = 4900;
        /// <summary>
        /// Replaced on every reconnect by ConnectToSocket. Code holding the old reference keeps
        /// talking to a disconnected manager.
        /// </summary>
        public CobraSocketManager CobraSocketManager;
        /// <summary>
        /// While true, ProcessAllCommands stops taking lines from the queue. Queued commands wait
        /// until SetAnimationDuration clears the flag and restarts processing.
        /// </summary>
        public bool IsAnimating = false;
        /// <summary>
        /// Set by the Disconnected handler and cleared on connect. The three-second timer skips its
        /// own reconnect while this is set, so the handler's five-second retry loop stays in
        /// charge.
        /// </summary>
        private bool isDisconnectedFired = false;
        /// <summary>
        /// Set when the heartbeat or the three-second timer starts a reconnect. The Disconnected
        /// handler returns early while it is set, so two retry paths do not run at once.
        /// </summary>
        private bool isDefultCheckerFired = false;
        /// <summary>
        /// The command name being handled, kept so that the outer catch in ProcessAllCommands can
        /// log it.
        /// </summary>
        private string CaptureCommand = "";
        /// <summary>
        /// Counts three-second ticks between credit and PING requests in the constructor's timer.
        /// </summary>
        int tickCounter = 0;
        bool isrunning = false;
        /// <summary>
        /// Guards the isrunning check-and-set, so a second caller of ProcessAllCommands returns at
        /// once instead of draining the queue in parallel.
        /// </summary>
        private readonly object _processLock = new object();
        /// <summary>
        /// Time of the last DATASTREAM reply. The heartbeat loop compares it with _timeout.
        /// </summary>
        private DateTime _lastResponseTime;
        /// <summary>
        /// Cancels the heartbeat loop. StartHeartbeatAsync replaces it, so only one loop runs.
        /// </summary>
        private CancellationTokenSource _cts;
        private System.Threading.Timer _SocketTimer;
        #endregion
        #region Start Communication
        /// <summary>
        /// Drops any existing manager and clears queued lines, so commands from the old connection
        /// are not handled. It then builds a new manager, hooks its events and connects. The rest
        /// happens in ObjAsyncSocketClient_OnConnected once the link is up.
        /// </summary>
        public async Task ConnectToSocket()
        {
            try
            {
                if (CobraSocketManager != null)
                {
                    CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                    CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    CobraSocketManager.Disconnect();
                    MessageQueue.Clear();
                    CobraSocketManager = null;
                }
                // The new manager is assigned before the first await. Callers that do not await
                // this method, such as the reconnect timers, see the new instance as soon as it
                // returns.
                CobraSocketManager = new CobraSocketManager(true);
                CobraSocketManager.OnMessageReceived += async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                CobraSocketManager.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                CobraSocketManager.OnConnected += ObjAsyncSocketClient_OnConnected;
                await CobraSocketManager.ConnectAsync(ModCommon.COBRA_ADDRESS, Convert.ToInt32(ModCommon.COBRAPORT));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Game: ConnectToSocket: " + ex.Message.ToString() + " " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Runs when the socket drops. Unless the app is closing, it shows the no-connection state
        /// and retries every five seconds until a manager reports connected.
        /// </summary>
        private void ObjAsyncSocketClient_Disconnected()
        {
            try
            {
                // A reconnect already started by the heartbeat or the three-second timer takes
                // precedence, so this handler does nothing.
                if (isDefultCheckerFired)
                    return;
                isDisconnectedFired = true;
                if (CobraSocketManager != null)
                {
                    CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                    CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    CobraSocketManager.Disconnect();
                }
                // Lines queued from the dead connection are dropped, and the heartbeat loop is
                // stopped so it does not start a second reconnect.
                MessageQueue.Clear();
                _cts?.Cancel();
                // CloseSocketConnection sets isCloseApplication, so leaving the table does not
                // trigger a reconnect.
                if (!isCloseApplication)
                {
                    NoInternetConnection.Invoke(true);
                    // Returning true keeps the timer running. Each tick while disconnected calls
                    // ConnectToSocket, which replaces the manager again. The timer stops once the
                    // current manager reports IsConnected.
                    Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                    {
                        if (CobraSocketManager != null)
                        {
                            if (!(CobraSocketManager.IsConnected))
                            {
                                ConnectToSocket();
                            }
                            if ((CobraSocketManager.IsConnected))
                            {
                                NoInternetConnection.Invoke(false);
                                return false;
                            }
                        }
                        return true;
                    });
                }
                else
                {
                    NoInternetConnection.Invoke(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Game-ObjAsyncSocketClient_Disconnected " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Once connected, clears both reconnect flags, joins the table and starts a fresh
        /// heartbeat.
        /// </summary>
        private void ObjAsyncSocketClient_OnConnected()
        {
            try
            {
                isDisconnectedFired = false;
                isDefultCheckerFired = false;
                // JOINTBL sends, tab-separated: user email, GameID, tableid, MoneyType, StakeType,
                // Maxplayers, the device IP and user id. Replies such as OK and PLAYERS then set
                // MySeatNo.
                CobraSocketManager.SendAsync(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                NoInternetConnection.Invoke(false);
                StartHeartbeatAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Game: ObjAsyncSocketClient_OnConnected: " + ex.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Runs a background loop that sends DATASTREAM every 6 seconds. If no DATASTREAM reply has
        /// come back within 15 seconds, it reconnects and the loop ends. The next connect starts a
        /// new loop.
        /// </summary>
        public async Task StartHeartbeatAsync()
        {
            try
            {
                // Cancelling and disposing the previous source ends the earlier loop, so
                // reconnects never leave two heartbeats running.
                if (_cts != null)
                {
                    _cts.Cancel();
                    _cts.Dispose();
                    _cts = null;
                }
                _cts = new CancellationTokenSource();
                // Starting the clock now gives a new connection the full 15 seconds before its
                // first reply is due.
                _lastResponseTime = DateTime.UtcNow;
                _ = Task.Run(async () =>
                {
                    while (!_cts.Token.IsCancellationRequested)
                    {
                        try
                        {
                            if (CobraSocketManager != null && CobraSocketManager.IsConnected)
                            {
                                // Send errors are swallowed. A dead link shows up instead as the
                                // reply timeout below.
                                await CobraSocketManager.SendAsync("DATASTREAM\n");
                            }
                        }
                        catch
                        {
                        }
                        // The check runs after each wait. With 6-second sends and a 15-second
                        // limit, a silent server is caught on the third wakeup, at about 18
                        // seconds.
                        await Task.Delay(_heartbeatInterval, _cts.Token);

                        // Reconnect if server hasn't responded in time
                        if (DateTime.UtcNow - _lastResponseTime > _timeout)
                        {
                            // When the Disconnected handler has already started its retry loop and
                            // a reconnect is flagged, this loop simply ends.
                            if ((isDefultCheckerFired && isDisconnectedFired))
                            {
                                break;
                            }
                            NoInternetConnection.Invoke(true);
                            isDefultCheckerFired = true; //for prevent to fire disconnected event
                            if (CobraSocketManager != null)
                            {
                                CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                                CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                CobraSocketManager.Disconnect();
                            }
                            MessageQueue.Clear();
                            // ConnectToSocket is not awaited. Its OnConnected handler starts the
                            // next heartbeat, so this loop breaks right away.
                            ConnectToSocket();
                            break;
                        }
                    }
                }, _cts.Token);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("StartHeartbeatAsync " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// tempObj is read dynamically. Only GameID "27" copies the table settings and opens the
        /// socket. For any other value, CobraSocketManager stays null and the timer below stops on
        /// its first tick.
        /// </summary>
        public CobraGameTableViewModel(dynamic tempObj)
        {
            #region SHOW UI CONTROLS
            try
            {

            if (tempObj.GameID == "27")
            {
                GameID = (string)tempObj.GameID;
                tableid = (string)tempObj.tableid;
                MoneyType = (string)tempObj.MoneyType;
                Blinds = (string)tempObj.Blinds;
                CobraFees = (string)tempObj.CobraFees;
                StakeAmt = (string)tempObj.StakeAmt;
                StakeType = (string)tempObj.StakeType;
                Maxplayers = (string)Convert.ToString(tempObj.Maxplayers);
                WaitingPlrs = (string)tempObj.WaitingPlrs;
                StakeType = (string)tempObj.StakeType;
                Min_Limit = (string)tempObj.Min_Limit;
                Max_Limit = (string)tempObj.Max_Limit;
                IsBadBeatJackpot = tempObj.IsBadBeatJackpot;
                GameSpeed = (string)tempObj.GameSpeed;
                RPercent = (string)tempObj.RPercent;
                MRake = (string)tempObj.MRake;
                IsAnonymous = tempObj.IsAnonymous;
                IsForceFullyRIT = tempObj.IsForceFullyRIT;
                TableName = (string)tempObj.TableName;
                // Blinds and StakeAmt are "low/high" strings parsed with the invariant culture.
                // For example, "1/2" gives SmallBlind 1 and BigBlind 2, and "40/200" gives
                // MinStake 40 and MaxStake 200.
                SmallBlind = Convert.ToDouble(Blinds.Split('/')[0], CultureInfo.InvariantCulture);
                BigBlind = Convert.ToDouble(Blinds.Split('/')[1], CultureInfo.InvariantCulture);
                MinStake = Convert.ToDouble(StakeAmt.Split('/')[0], CultureInfo.InvariantCulture);
                MaxStake = Convert.ToDouble(StakeAmt.Split('/')[1], CultureInfo.InvariantCulture);
                // -1 marks the user as a watcher until OK or PLAYERS assigns a seat.
                MySeatNo = -1;
                    ShowGameType = (string)tempObj.ShowGameType;
                    TableDetails = string.Format("{0} [{1}] \n Blinds: {2}", TableName, tableid, Blinds);
                    TableNameId = string.Format("{0}", TableName);
                    IsTourney = false;

                    ConnectToSocket();
                }
                // The queue starts paused. Commands received before the view calls
                // SetAnimationDuration(false) wait in MessageQueue.
                SetAnimationDuration(true);
                // Watchdog that runs every three seconds. While connected, it requests credit info
                // and sends PING periodically. While disconnected, it starts a reconnect unless
                // the Disconnected handler is already retrying.
                Device.StartTimer(TimeSpan.FromSeconds(3), () =>
                {
                    tickCounter++;
                    if (CobraSocketManager == null)
                        return false;
                    if ((CobraSocketManager.IsConnected))
                    {
                        // 300.0 / 90 is about 3.33, so this branch runs on the fourth tick. Each
                        // tick is 3 seconds, so it runs every 12 seconds, and then the counter
                        // resets.
                        if (tickCounter >= (300.0 / 90))
                        {
                            LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync("CREDITINFO\t" + ModCommon.GCurrentLogin + "\n");
                            CobraSocketManager.SendAsync("PING\n");
                            tickCounter = 0;
                        }
                        return true;
                    }
                    else
                    {
                        // The Disconnected handler's five-second loop is already retrying, so the
                        // timer only keeps ticking.
                        if (isDisconnectedFired)
                        {
                            return true;
                        }
                        // While the link stays down and isDisconnectedFired is false, each tick
                        // repeats these steps and replaces the manager again.
                        NoInternetConnection.Invoke(true);
                        isDefultCheckerFired = true; //for prevent to fire disconnected event
                        if (CobraSocketManager != null)
                        {
                            CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                            CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                            CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                            CobraSocketManager.Disconnect();
                        }
                        MessageQueue.Clear();
                        ConnectToSocket();
                        return true;
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameViewModel Create Socket "+ex.Message.ToString());
            }
            #endregion
        }
        /// <summary>
        /// Used when leaving the table. The flag set first stops the Disconnected handler from
        /// scheduling a reconnect. The manager is then nulled, which also makes the constructor's
        /// timer stop on its next tick.
        /// </summary>
        public void CloseSocketConnection()
        {
            try
            {
                isCloseApplication = true;
                CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                CobraSocketManager.Disconnect();
                CobraSocketManager = null;
                // Cancelling both sources ends pending animation delays and the heartbeat loop.
                TokenSource?.Cancel();
                _cts?.Cancel();
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error CloseSocketConnection " + ex.Message.ToString()); }
        }
        /// <summary>
        /// Drops the connection and reconnects every three seconds until a manager reports
        /// connected. Used after ALREADY_LOGIN and after the user's own LOGOUT outside a
        /// tournament. It returns at once; the timer does the work.
        /// </summary>
        private Task SocketReconnectForStandUp()
        {
            try
            {
                CobraSocketManager.OnMessageReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceived(obj);
                CobraSocketManager.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                CobraSocketManager.OnConnected -= ObjAsyncSocketClient_OnConnected;
                CobraSocketManager.Disconnect();
                Device.StartTimer(TimeSpan.FromSeconds(3), () =>
                {
                    if (CobraSocketManager != null)
                    {
                        if (!(CobraSocketManager.IsConnected))
                        {
                            // After this, ConnectToSocket creates a new manager before its first
                            // await. The IsConnected check below therefore reads the new instance,
                            // which is usually not connected yet, so the timer continues.
                            CobraSocketManager = null;
                            ConnectToSocket();
                        }
                        if ((CobraSocketManager.IsConnected))
                        {
                            return false;
                        }
                    }
                    return true;
                });
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// One socket read can hold several commands or end with a line break. The text is split
        /// into lines, blank lines are skipped, and each line is queued before processing starts.
        /// </summary>
        public async Task ObjAsyncSocketClient_CommandReceived(string strcmd)
        {
            try
            {
                // Removing carriage returns makes "\r\n" and "\n" endings split the same way.
                strcmd = strcmd.Replace("\r", "");
                foreach (string ss in strcmd.Split('\n').ToList().ToList())
                {
                    if (!string.IsNullOrWhiteSpace(ss))
                    {
                        MessageQueue.Enqueue(ss);
                    }
                }

                await ProcessAllCommands();
            }
            catch (Exception ioex)
            {
            }
        }
        /// <summary>
        /// Drains the queue one line at a time on the caller's thread and returns an
        /// already-finished Task. Only one caller drains at a time; the others return immediately,
        /// leaving their lines for the active drain.
        /// </summary>
        public Task ProcessAllCommands()
        {
            lock (_processLock)
            {
                if (isrunning)
                    return Task.CompletedTask;
                isrunning = true;
            }
            try
            {
                // The loop also stops as soon as a command sets IsAnimating. This happens through
                // SetAnimationDuration(int), which is started without await. Later lines stay
                // queued until that delay ends and calls ProcessAllCommands again.
                while (MessageQueue.Count != 0 && !IsAnimating)
                {
                    string test = string.Empty;
                    if (MessageQueue != null)
                    {
                        if (!MessageQueue.TryDequeue(out test) || test == null)
                            break;
                    }
                    // Each line is tab-separated: field 0 is the command name and the rest are its
                    // arguments. Index errors from short lines are caught by the per-command
                    // catch.
                    string[] cmd = test.Split(new char[] { '\t' }).ToArray();
                    CaptureCommand = cmd[0];
                    // Set for every command; only the OK case clears it.
                    ismoveDealer = true;
                    #region FullCommandTry

                    // Each command has its own try, so one malformed line is logged with its text
                    // and the loop goes on to the next.
                    try
                    {
                        switch (cmd[0])
                        {
                            // The server's reply to the heartbeat's DATASTREAM. Updating the time
                            // here keeps the 15-second timeout from firing.
                            case "DATASTREAM":
                                _lastResponseTime = DateTime.UtcNow;
                                break;
                            #region Game CLosed/Open Cards
                            // Shows the card given by the deck index in cmd[1] on the table deck.
                            case "CLOSEDCARDOPEN":
                                TableDealCard = ModCommon.GetDeckCard(Convert.ToInt32(cmd[1]));
                                break;
                            #endregion
                            #region CALL-OUT/ DECLARE
                            // Both call-out commands go to the seat in cmd[1] as "CALLOUT".
                            // DECLAREDPOINTS also shows "cmd[2] has cmd[3]" as the table message.
                            case "COBRAPOINTS":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "CALLOUT", cmd));
                                break;
                            case "DECLAREDPOINTS":
                                Tablemessages = cmd[2] + " has " + cmd[3];
                                IsVisibleTableMessage = true;
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "CALLOUT", cmd));
                                break;
                            #endregion
                            #region SORT-CARDS
                            // Replaces the whole hand with the comma-separated card indexes in
                            // cmd[1]. All cards go into group "1" with IDs 1, 2, 3… in the order
                            // received.
                            case "SORTEDCARDS":
                                if (cmd[1] == null)
                                    break;
                                try
                                {
                                    string[] SortPlayercards = cmd[1].Split(',');
                                    CardItems.Clear();
                                    var k = 1;
                                    bool isTestCard = false;
                                    foreach (var card in SortPlayercards)
                                    {
                                        // Entries containing "-1" are skipped unless they also
                                        // contain "-2". For "12,-1,7", the cards 12 and 7 are
                                        // added with IDs 1 and 2.
                                        if (!card.Contains("-1") || card.Contains("-2"))
                                        {
                                            isTestCard = true;
                                            CardItems.Add(new CobraCard
                                            {
                                                GroupName = "1",
                                                IsDraggable = true,
                                                IsDroppable = true,
                                                IsJokerCard = false,
                                                CardID = string.Format("{0}", k),
                                                ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(card)),
                                                InitAnimation = true,
                                                IsSelectedCard = false,
                                            });
                                            k++;
                                        }
                                    }
                                    // Deck areas and the grouped view are updated only when at
                                    // least one card was added. An all-skipped list leaves
                                    // CardItems empty without a rebuild.
                                    if (isTestCard)
                                    {
                                        IsClosedDeckVisible = true;
                                        IsStackDiscardedCardsVisible = true;
                                        IsCardCollectionVisible = true;
                                        OnPropertyChanged("CardItems");
                                        GroupedCobraCards = new ObservableCollection<CobraGroup>(
                                        CardItems.GroupBy(card => card.GroupName)
                                            .Select(group => new CobraGroup(group.Key, group)));
                                        OnPropertyChanged("GroupedCobraCards");

                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {0} || FullCmd = {1} || [MESSAGE : {2} ,STACK TRACE : {3}]", cmd[0], test, ex.Message, ex.StackTrace));
                                }
                                break;
                            #endregion
                            #region ACE-FOUND/ Confirmpanel
                            case "ACESFOUND":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            // Only seated players get the confirm panel.
                            case "CONFIRMPANEL":
                                if(MySeatNo>0)
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Backcards
                            case "BACKCARDS":
                                TableDealCard = cmd[1];
                                break;
                            #endregion
                            #region CHANGESEAT 
                            // Clears the seat in cmd[1]. The flag "1" or "0" tells the view
                            // whether the user is seated. If the freed seat is the user's, they
                            // become a watcher.
                            case "CHANGESEAT":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "CLEARDETAILS", new string[] { MySeatNo > 0 ? "1" : "0" }));

                                if (Convert.ToInt32(cmd[1]) == MySeatNo)
                                {
                                    MySeatNo = -1;
                                    SetPlayerSeatControlAction();
                                }
                                break;
                            #endregion
                            #region COBRA
                            case "COBRA":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                break;
                            #endregion
                            #region Speech and Chat
                            case "SPEECH":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region FINAL WINNER
                            case "FINALWINNER":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Wait Game / Waitpanel
                            case "WAITGAME":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            // Hides and empties every table message and the waiting-time text
                            // before the view shows the wait panel.
                            case "WAITPANEL":
                                IsVisibleTableMessage = false;
                                Tablemessages = "";
                                IsVisibleTableNotificationMessage = false;
                                TableNotificationmessages = "";
                                TableWattingTimeText = "";
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Start Command
                            case "NEWGAMESTART":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Watcher Panel
                            // The watcher panel is only for users without a seat.
                            case "WATCHERPANEL":
                                if (MySeatNo <= 0)
                                {
                                    IsVisibleTableMessage = false;
                                    Tablemessages = "";
                                    IsVisibleTableNotificationMessage = false;
                                    TableNotificationmessages = "";
                                    TableWattingTimeText = "";
                                    UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                }
                                break;
                            #endregion
                            #region Re-Entry/Re-Entrymsg
                            case "REENTRYMSG":
                                IsVisibleTableMessage = true;
                                Tablemessages = cmd[1];
                                break;
                            case "REENTRY":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "NEWPLAYERREENTRY":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region UNIQUECODE
                            case "UNIQUECODE":
                                HistoryUniqueCode = Convert.ToString(cmd[1]);
                                break;
                            #endregion
                            #region Cardscount
                            case "CARDSCOUNT":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                break;
                            #endregion
                            #region OPENDECKS
                            // The seat in cmd[1] took the open-deck card cmd[2]. Every client
                            // updates the deck view. The taking player also renumbers the hand and
                            // adds the card to it.
                            case "OPENDECK":
                                try
                                {
                                    var tempCardGroupID = 1;
                                    int k = 1;
                                    UpdateGameTable.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "OPENDECK", cmd));
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "CLEAROPENCARDS", cmd));
                                    if (MySeatNo == Convert.ToInt32(cmd[1]))
                                    {
                                        // Walks the current groups in display order. It renames
                                        // them "1", "2", …, numbers cards from 1 upward, and
                                        // clears selection and time-out marks, so the hand starts
                                        // the turn with no card selected.
                                        foreach (var group in GroupedCobraCards)
                                        {
                                            foreach (var card in group)
                                            {
                                                card.GroupName = Convert.ToString(tempCardGroupID);
                                                card.CardID = Convert.ToString(k);
                                                card.IsSelectedCard = false;
                                                card.IsTimeOutCard = false;
                                                k++;
                                            }
                                            tempCardGroupID++;
                                        }
                                        // The picked card gets the next ID and joins the group
                                        // named after the group count, which is the last group
                                        // after renumbering. With three groups, it joins "3". With
                                        // an empty hand, it gets group "0".
                                        CardItems.Add(new CobraCard
                                        {
                                            CardID = Convert.ToString(k),
                                            GroupName = Convert.ToString(GroupedCobraCards.Count),
                                            IsDraggable = true,
                                            IsDroppable = true,
                                            ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(cmd[2])),
                                            InitAnimation = false,
                                            IsTimeOutCard = false
                                        });
                                    }
                                    OnPropertyChanged("CardItems");
                                    GroupedCobraCards = new ObservableCollection<CobraGroup>(
                                    CardItems.GroupBy(card => card.GroupName)
                                        .Select(group => new CobraGroup(group.Key, group)));
                                    OnPropertyChanged("GroupedCobraCards");
                                    // The sound plays only when unmuted and this table is open and
                                    // on the active tab.
                                    if (!(SettingsImplementationChanges.IsMuteGameSound) && ModCommon.IsGameTableOpen && IsGameTabActive)
                                    {
                                        AnimationCLS.PlayGameSoundEffect("DealCard");
                                    }
                                    // Tells the view which seat picked a card, with the full
                                    // command so it can read the source.
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "LASTCARDPICKEDFROM", cmd));
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {0} || FullCmd = {1} || [MESSAGE : {2} ,STACK TRACE : {3}]", cmd[0], test, ex.Message, ex.StackTrace));
                                }
                                break;
                            #endregion
                            #region CLOSEDECKS
                            // Same flow as OPENDECK, but for a card drawn from the closed deck.
                            // The card index is again cmd[2].
                            case "CLOSEDDECK":
                                try
                                {
                                    var tempCardGroupID = 1;
                                    int k = 1;
                                    UpdateGameTable.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "CLOSEDDECK", cmd));
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "CLEAROPENCARDS", cmd));
                                    if (MySeatNo == Convert.ToInt32(cmd[1]))
                                    {
                                        foreach (var group in GroupedCobraCards)
                                        {
                                            foreach (var card in group)
                                            {
                                                card.GroupName = Convert.ToString(tempCardGroupID);
                                                card.CardID = Convert.ToString(k);
                                                card.IsSelectedCard = false;
                                                card.IsTimeOutCard = false;
                                                k++;
                                            }
                                            tempCardGroupID++;
                                        }
                                        CardItems.Add(new CobraCard
                                        {
                                            CardID = Convert.ToString(k),
                                            GroupName = Convert.ToString(GroupedCobraCards.Count),
                                            IsDraggable = true,
                                            IsDroppable = true,
                                            ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(cmd[2])),
                                            InitAnimation = false,
                                            IsTimeOutCard = false
                                        });
                                    }
                                    OnPropertyChanged("CardItems");
                                    GroupedCobraCards = new ObservableCollection<CobraGroup>(
                                    CardItems.GroupBy(card => card.GroupName)
                                        .Select(group => new CobraGroup(group.Key, group)));
                                    OnPropertyChanged("GroupedCobraCards");
                                    if (!(SettingsImplementationChanges.IsMuteGameSound) && ModCommon.IsGameTableOpen && IsGameTabActive)
                                    {
                                        AnimationCLS.PlayGameSoundEffect("DealCard");
                                    }
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "LASTCARDPICKEDFROM", cmd));
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {0} || FullCmd = {1} || [MESSAGE : {2} ,STACK TRACE : {3}]", cmd[0], test, ex.Message, ex.StackTrace));
                                }
                                break;
                            #endregion
                            #region INVALIDGROUP
                            // The server rejected the user's discard. Restoring the "E,D" list in
                            // both fields brings the buttons back so the user can choose again.
                            case "INVALIDGROUP":
                                if (MySeatNo == Convert.ToInt32(cmd[1]))
                                {
                                    string by = "";
                                    PlayeActionButtons = by = "E,D";
                                    ActionButtons = by;
                                    SetPlayerActionButtons.Invoke(ActionButtons);
                                    IsVisibleTableMessage = true;
                                    Tablemessages = "Invalid Cards For Discard.";
                                }
                                break;
                            #endregion
                            #region VALIDGROUP
                            // The discard was accepted. Each comma-separated token in cmd[2]
                            // removes the first hand card whose image token matches exactly.
                            // Tokens with no match are ignored.
                            case "VALIDGROUP":
                                if (MySeatNo == Convert.ToInt32(cmd[1]))
                                {
                                    string[] discardCards = cmd[2].Split(',');
                                    foreach (var value in discardCards)
                                    {
                                        var cardToRemove = CardItems.FirstOrDefault(card => card.ImageSource1.Split(new char[] { '_', '.' })[1] == value);
                                        if (cardToRemove != null)
                                        {
                                            CardItems.Remove(cardToRemove);
                                        }
                                    }
                                    OnPropertyChanged("CardItems");
                                    GroupedCobraCards = new ObservableCollection<CobraGroup>(
                                    CardItems.GroupBy(card => card.GroupName)
                                        .Select(group => new CobraGroup(group.Key, group)));
                                    OnPropertyChanged("GroupedCobraCards");
                                    IsVisibleTableMessage = true;
                                    Tablemessages = "Please pick card from up/down.";
                                }
                                break;
                            #endregion
                            #region AutoDiscard
                            // The server discarded card cmd[2] for the seat in cmd[1]. If it is
                            // the user's seat and the card is in the hand, it is removed. Every
                            // client then forwards the command and rebuilds the groups.
                            case "AUTODISCARD":
                                try
                                {
                                    if (MySeatNo == Convert.ToInt32(cmd[1]))
                                    {
                                        if (CardItems != null)
                                        {
                                            // The joined list is only a quick substring check. The
                                            // exact-match lookup below decides which card is
                                            // removed.
                                            string stc = String.Join(",",
                                      CardItems.Select(item => item.ImageSource1.Split(new char[] { '_', '.' })[1]));
                                            if (stc.Contains(cmd[2]))
                                            {
                                                var cardToRemove = CardItems.FirstOrDefault(item => item.ImageSource1.Split(new char[] { '_', '.' })[1] == cmd[2]);
                                                if (cardToRemove != null)
                                                {
                                                    CardItems.Remove(cardToRemove);
                                                }
                                            }
                                        }
                                    }
                                    UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                    OnPropertyChanged("CardItems");
                                    GroupedCobraCards = new ObservableCollection<CobraGroup>(
                                    CardItems.GroupBy(card => card.GroupName)
                                        .Select(group => new CobraGroup(group.Key, group)));
                                    OnPropertyChanged("GroupedCobraCards");
                                }
                                catch (Exception ex)
                                {
                                }
                                break;
                            #endregion

                            #region FIRST-CARD
                            // Every field that contains '&' is split on it. The first part is the
                            // seat number and the view gets all parts. Fields without '&',
                            // including the command name, are skipped.
                            case "FIRSTCARD":
                                try
                                {
                                    foreach (string arglist in cmd)
                                    {
                                        if (arglist.Contains('&'))
                                        {
                                            var tmpIndex = Convert.ToString(arglist).Split('&');
                                            UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(tmpIndex[0]), "FIRSTCARD", tmpIndex));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {0} || FullCmd = {1} || [MESSAGE : {2} ,STACK TRACE : {3}]", cmd[0], test, ex.Message, ex.StackTrace));
                                }
                                break;
                            #endregion
                            #region BOMBPOT
                            case "BOMBPOT":
                                IsVisibleBombPot = true;
                                break;
                            #endregion
                            #region INVITED ALL
                            case "INVITEALL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RELOADINFO
                            // Shows the credit-reload toast only when the table is open, active
                            // and popups are on.
                            case "RELOADINFO":
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgCreditReload"), -160);
                                break;
                            #endregion
                            #region SEATAVAILABLE
                            case "SEATAVAILABLE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region TABLENOTIFICATION
                            // cmd[1] is the text and cmd[2] the type. Type "1" is never shown.
                            // Every other type, including ones not listed, shows the same toast.
                            case "TABLENOTIFICATION":
                                try
                                {
                                    if (!((string)cmd[2].ToString() == "1"))
                                    {
                                        try
                                        {
                                            if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                            {
                                                switch ((string)cmd[2].ToString())
                                                {
                                                    case "0":
                                                        CustomToast.CustomeTableAlert(cmd[1], (-160));
                                                        break;
                                                    case "2":
                                                        CustomToast.CustomeTableAlert(cmd[1], (-160));
                                                        break;
                                                    case "3":
                                                        CustomToast.CustomeTableAlert(cmd[1], (-160));
                                                        break;
                                                    default:
                                                        CustomToast.CustomeTableAlert(cmd[1], (-160));
                                                        break;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ModCommon.TraceLog("Error GameTableVM - TABLENOTIFICATION[INNER]" + ex.Message.ToString() + ex.StackTrace);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTableVM - TABLENOTIFICATION" + ex.Message.ToString() + ex.StackTrace);
                                }
                                break;
                            #endregion
                            #region SITOUTMSG
                            // cmd[1] is the hand count. The message is in Spanish when the app
                            // language is "es" and in English otherwise.
                            case "SITOUTMSG":
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.CustomeTableAlert(SettingsImplementationChanges.Lang == "es" ? "Has sido eliminado de la mesa porque estabas sentado durante " + cmd[1].Trim() + " Manos." : "You are removed from the table because you were sitting out for " + cmd[1].Trim() + " Hands.", (-160));
                                break;
                            #endregion
                            #region DISABLE INVITE
                            case "DISABLEINVITE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region HIDERELOADPANEL
                            case "HIDERELOADPANEL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region SPLIPLAYERCHIP
                            case "SPLIPLAYERCHIP":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Sidepot
                            case "SIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Move SIdepot
                            case "MOVESIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region
                            // Both spellings reach the view as the one argument "CLOSETABLE".
                            case "CLOSETABLE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], new string[] { "CLOSETABLE" }));
                                break;
                            case "CLOSETBL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], new string[] { "CLOSETABLE" }));
                                break;
                            #endregion
                            #region IsAUTHORIZED
                            case "ISAUTHORISED":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region MAINCREDIT
                            case "MAINCREDIT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region ASK-CREDIT
                            case "ASK_CREDIT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region DEALERBTN
                            // Queued commands pause for 300 ms so the dealer button can animate.
                            case "DEALERBTN":
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region CHAT
                            // Chat is dropped when ModCommon.IsChatBan is set. The seat for chat
                            // is in cmd[2], not cmd[1].
                            case "CHAT":
                                if (!ModCommon.IsChatBan)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[2]), cmd[0], cmd));
                                }
                                break;
                            #endregion
                            #region MESSAGECST
                            case "MESSAGECST":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Message
                            case "MESSAGE":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region SOUNDCHAT
                            case "SOUNDCHAT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region TABLE PLAYER INFO
                            case "TABLEINFOPLAYER":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region TABLE WACTHER INFO
                            case "TABLEINFOWATCHER":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RUN IT TWICE
                            case "RUNITTWICEALLOW":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RUNITTWICECLOSE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region HANDSTRENGTH
                            case "HANDSTRENGTH":
                                if (MySeatNo > 0)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(MySeatNo, "HH", cmd));
                                }
                                break;
                            #endregion
                            #region Emoji

                            case "EMOJI":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region ClearTable
                            case "CLEARTABLE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                ModCommon.Istapped = false;
                                break;
                            #endregion
                            #region SESSION
                            // Convert.ToInt64 throws on a non-numeric id. The per-command catch
                            // logs it and SessionID keeps its old value.
                            case "SESSION":
                                SessionID = Convert.ToInt64(cmd[1]);
                                break;
                            #endregion
                            #region Thishand ID
                            // The same id is stored both as a double for binding and as a long in
                            // HandNumber.
                            case "THISHAND":
                                ThisHandId = Convert.ToDouble(cmd[1]);
                                HandNumber = Convert.ToInt64(cmd[1]);
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region STANUPSITOUT
                            // The user is no longer seated. In a tournament, the view switches to
                            // watcher mode.
                            case "CLEARSTANDUPNSITOUT":
                                MySeatNo = -1;
                                SetAllPlayerAction("CLEARMYSEATNUMBER", cmd);
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "CLEARSTANDUPNSITOUT", cmd));
                                if (IsTourney)
                                {
                                    IsTourneyWatcher.Invoke(true);
                                }
                                break;
                            #endregion
                            #region OK[PLAYER JOINS]
                            // Reply to JOINTBL. cmd[2] is the seat the user holds (0 or less means
                            // watching) and cmd[3] is the session id. The seat is cleared first,
                            // so the view always starts from the watcher state.
                            case "OK":
                                try
                                {
                                    MySeatNo = -1;
                                    SetAllPlayerAction("CLEARMYSEATNUMBER", cmd);
                                    OpenPlayerSeatControlAction();
                                    // A session id of 0 or less keeps the current SessionID.
                                    if (Convert.ToInt64(cmd[3]) > 0)
                                        SessionID = Convert.ToInt64(cmd[3]);
                                    // A positive seat makes the user a player. The view is told
                                    // the seat number and a fresh credit balance is requested.
                                    if (Convert.ToInt32(cmd[2]) > 0)
                                    {
                                        MySeatNo = Convert.ToInt32(cmd[2]);
                                        isStandup = false;
                                        UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(MySeatNo, "SETMYASEATNUMBER", cmd));
                                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                                    }
                                    ismoveDealer = false;
                                    SetPlayerSeatControlAction();
                                    // Tournament watchers without a seat get the watcher view. Any
                                    // other case switches it off, and tournaments also reset the
                                    // sponsor size.
                                    if (IsTourney && MySeatNo <= 0)
                                    {
                                        IsTourneyWatcher.Invoke(true);
                                    }
                                    else
                                    {
                                        IsTourneyWatcher.Invoke(false);
                                    }
                                    if (IsTourney)
                                    {
                                        SetDefaultSponserSize.Invoke(false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog(string.Format("ERROR AT OK cmd = {0} , [MESSAGE : {1} ,STACK TRACE : {2}]", test, ex.Message, ex.StackTrace));
                                }

                                break;
                            #endregion
                            #region JOIN TABLE(TABLE PROFIT)
                            case "JOINTBL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RANK
                            case "WAITRANK":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region CLEARJOINWAITLIST
                            case "CLEARJOINWAITLIST":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region TABLEFULL
                            case "TABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region NOTTABLEFULL
                            case "NOTTABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RESERVED
                            // Reservation commands pass comma-separated seat lists or one seat
                            // number to the view callbacks. SEATUNRESERVED and SEATUNRESERVEDTOME
                            // are handled the same way.
                            case "RESERVED":
                                ReserveAction(cmd[1].Split(','), cmd[2]);
                                break;
                            case "RESERVEDSEATS":
                                MarkReserveAction(cmd[1].Split(','));
                                break;
                            case "SEATRESERVED":
                                SetReserveUnReserveAction(Convert.ToInt32(cmd[1]), true);
                                break;
                            case "SEATUNRESERVED":
                                SetReserveUnReserveAction(Convert.ToInt32(cmd[1]), false);
                                break;
                            case "SEATUNRESERVEDTOME":
                                SetReserveUnReserveAction(Convert.ToInt32(cmd[1]), false);
                                break;
                            #endregion
                            #region PLAYERS
                            // Describes one seated player. cmd[3] is the seat, cmd[4] the email
                            // and cmd[5] a dealer flag.
                            case "PLAYERS":
                                // The email is compared without regard to case. A match tells the
                                // client which seat is the user's, for example after rejoining.
                                if (App.objMainUserViewModel.UserEmail.ToUpper() == Convert.ToString(cmd[4]).ToUpper())
                                {
                                    MySeatNo = Convert.ToInt32(cmd[3]);
                                    SetPlayerSeatControlAction();
                                }
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[3]), "SETDETAILS", cmd));
                                // Convert.ToBoolean accepts "True" or "False" in any case. When
                                // true, a DEALERBTN command is built for that seat and sent
                                // through the same event the server's own DEALERBTN uses.
                                if (Convert.ToBoolean(cmd[5]))
                                {
                                    string[] ss = new string[2]
                                {
                                    "DEALERBTN",
                                    cmd[3]
                                };
                                    UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, ss[0], ss));
                                }
                                break;
                            #endregion
                            #region INSUFFICIENTCREDIT
                            // The pending reservation is released when credit or balance is too
                            // low. SeatNoForReserve goes back to -1 and the server text in cmd[2]
                            // is shown.
                            case "INSUFFICIENTCREDIT":
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.CustomeTableAlert(cmd[2], (-160));
                                break;
                            #endregion
                            #region INSUFFICIENTBALANCE
                            case "INSUFFICIENTBALANCE":
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.CustomeTableAlert(cmd[2], (-160));
                                break;
                            #endregion
                            #region UPDATE_CREDITBALANCE
                            // The seat for a credit update is in cmd[2].
                            case "CREDIT":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[2]), "PLAYERCREDIT", cmd));
                                break;
                            #endregion
                            #region ISBACK
                            case "BACK1":
                            case "IS_BACK":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "IS_SITOUT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region SWAP SEAT
                            // Clears the seat in cmd[4]. The "1" or "0" flag tells the view
                            // whether the user is seated or in a tournament. If that was the
                            // user's seat, they become a watcher.
                            case "SWAPSEATANDROID":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                if (MySeatNo > 0 || IsTourney == true)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "1" }));
                                }
                                else
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "0" }));
                                if (Convert.ToInt32(cmd[4]) == MySeatNo)
                                {
                                    MySeatNo = -1;
                                }
                                break;
                            #endregion
                            #region ALREADY LOGIN
                            // The account is already logged in elsewhere. Pending lines are
                            // dropped, the socket reconnects in the background and the credit
                            // balance is refreshed.
                            case "ALREADY_LOGIN":
                                MessageQueue.Clear();
                                SocketReconnectForStandUp();
                                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                                break;
                            #endregion
                            #region FREESEAT
                            // The toast shows only for seat numbers 1 to 9. The credit refresh is
                            // requested for any seat.
                            case "FREESEAT":
                                if (Convert.ToInt32(cmd[1]) > 0 && Convert.ToInt32(cmd[1]) < 10)
                                    CustomToast.CustomeTableAlert(SettingsImplementationChanges.Lang == "es" ? "Asiento# " + cmd[1] + " ya está ocupado por otro jugador. Por favor, inténtelo con otro asiento libre." : "Seat# " + cmd[1] + " is already occupied by other player. \n Please try other open seat.", -160);
                                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                                break;
                            #endregion
                            #region Logout
                            // Someone left. cmd[4] is their seat, and the view clears it with the
                            // same seated flag as SWAPSEATANDROID.
                            case "LOGOUT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                if (MySeatNo > 0 || IsTourney == true)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "1" }));
                                }
                                else
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "0" }));
                                // The user's own logout. In a tournament they only become a
                                // watcher. When leaving the app, the socket is closed. Otherwise
                                // the client reconnects to stay at the table as a watcher.
                                if (Convert.ToInt32(cmd[4]) == MySeatNo)
                                {
                                    if (IsTourney == true)
                                    {
                                        MySeatNo = -1;
                                    }
                                    else
                                    {
                                        if (isCloseApplication)
                                        {
                                            SetAnimationDuration(true);
                                            MessageQueue.Clear();
                                            CloseSocketConnection();
                                            MySeatNo = -1;

                                        }
                                        else if (IsTourney == false)
                                        {
                                            MessageQueue.Clear();
                                            SocketReconnectForStandUp();
                                        }
                                    }
                                }
                                // Refreshes the balance and broadcasts "ActiveTableListAndCount"
                                // through MessagingCenter for other screens, whoever left.
                                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                                Xamarin.Forms.MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ActiveTableListAndCount");
                                break;
                            #endregion
                            #region CARDS

                            #region ALL PLAYER CARDS
                            // The user's own seat is skipped; only other seats receive the card
                            // data.
                            case "ALLPLAYERCARDS":
                                if (Convert.ToInt32(cmd[1]) != MySeatNo)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "ALLPLAYERCARDS", cmd));
                                }
                                break;
                            #endregion

                            #region POST BIG-BLIND
                            case "POSTBIGBLIND":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region POST SMALL-BLIND
                            case "POSTSMALLBLIND":
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region SHUFFLE CARDS
                            case "SHUFFLECARDS":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region PLAYER CARDS
                            // Starts the deal animation and holds later commands for 1.9 seconds
                            // so they do not act on a table that is still animating.
                            case "PLAYERCARDS":
                                IsClearTableWithAnimation = false;
                                SetPlayerCardsAnimationAction(cmd);
                                UpdateGameTable.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "ALLPLAYERCARDS", cmd));
                                SetAnimationDuration(1900);
                                break;
                            #endregion
                            // cmd[3] holds space-separated values, and the view gets only that
                            // split list.
                            case "PLAYERCARDSINGAME":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERCARDSINGAME", cmd[3].Split(' ')));
                                break;
                            #endregion

                            #region POTCHIP
                            case "POTCHIP":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region POT COUNT
                            case "POTAMT":
                                PotAmount = Convert.ToDouble(cmd[1]);
                                break;

                            #endregion

                            #region RAKE COLLECT
                            case "RAKE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region MOVE-TURN
                            // Starts a turn for the seat in cmd[1] and clears the table message.
                            // For the user's own turn, it grants the "E,D" button list, vibrates
                            // and plays the own-turn sound. Other turns play the general sound.
                            case "MOVE":
                                IsVisibleTableMessage = false;
                                Tablemessages = "";
                                UpdateGameTableMove?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "MOVEPLAYERACTION", cmd));
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "MOVEPLAYERACTION", cmd));

                                if (MySeatNo == Convert.ToInt32(cmd[1]))
                                {
                                    PlayeActionButtons = "E,D";
                                    ActionButtons = PlayeActionButtons;
                                    SetPlayerActionButtons.Invoke(ActionButtons);
                                    AnimationCLS.VibrateMobile();
                                    if (!(SettingsImplementationChanges.IsMuteGameSound) && ModCommon.IsGameTableOpen && IsGameTabActive)
                                    {
                                        AnimationCLS.PlayGameSoundEffect("SelfActionstart");
                                    }
                                }
                                else
                                {
                                    if (!(SettingsImplementationChanges.IsMuteGameSound) && ModCommon.IsGameTableOpen && IsGameTabActive)
                                    {
                                        AnimationCLS.PlayGameSoundEffect("Actionstart");
                                    }
                                }
                                break;
                            #endregion

                            #region PRE 
                            // Player commands pause later lines for only 50 ms.
                            case "PREPLAYBTNS":
                                SetAnimationDuration(50);
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, "PREPLAY", cmd));
                                break;
                            #endregion

                            #region PLAYER ACTION
                            case "PLAYERACTION":
                                SetAnimationDuration(50);
                                IsVisibleTableMessage = false;
                                Tablemessages = "";
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERACTION", cmd));
                                break;
                            #endregion

                            #region PLAYER-STATUS
                            // Clears both button lists before forwarding the status for seat
                            // cmd[1].
                            case "PLAYERSTATUS":
                                string[] status = new string[1];
                                PlayeActionButtons = status[0] = "";
                                ActionButtons = status[0];
                                SetPlayerActionButtons.Invoke(ActionButtons);
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                break;
                            #endregion

                            #region DECLARE
                            // Only the name in cmd[2] goes to the view, as CALLOUT for the seat in
                            // cmd[1].
                            case "DECLAREBY":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "CALLOUT", new string[] { cmd[2] }));
                                break;
                            #endregion

                            #region RESTART
                            // The table is cleared without animation only for the reason text
                            // "Blind Refund." after trimming. Any other restart reason does
                            // nothing here.
                            case "RESTART":
                                if (cmd[2].ToString().Trim() == "Blind Refund.")
                                {
                                    IsClearTableWithAnimation = false;
                                    SetClearTableAction();
                                }
                                break;
                            #endregion

                            #region CLEAR INSTANCE
                            // Holds later commands for 300 ms while the view clears the table with
                            // animation.
                            case "CLEARINSTANCE":
                                SetAnimationDuration(300);
                                SetClearTableActionWithAnimation();
                                break;
                            #endregion

                            #region TABLE CARDS
                            // cmd[1] to cmd[7] are the seven open-deck slots, and -1 marks an
                            // empty one. A line with fewer than eight fields throws before the
                            // width or view is updated.
                            case "TBLCARDS":
                                IsClosedDeckVisible = true;
                                IsStackDiscardedCardsVisible = true;
                                var cards = new int[]
                                {
                                    Convert.ToInt32(cmd[1]),
                                    Convert.ToInt32(cmd[2]),
                                    Convert.ToInt32(cmd[3]),
                                    Convert.ToInt32(cmd[4]),
                                    Convert.ToInt32(cmd[5]),
                                    Convert.ToInt32(cmd[6]),
                                    Convert.ToInt32(cmd[7])
                                };

                                var NoOfOpenCards = cards.Count(x => x != -1);
                                // With N filled slots, card width w and s as 15 pixels in dp, the
                                // width is N·w + (N·s − 1). For example, three cards give 3w + 3s
                                // − 1. With no cards the width is −1.
                                StackDiscardedCardsWidth = (ModCommon.GetRummyDeckCardWidth() * NoOfOpenCards) + ((App.ConvertWidthPixelsToDp(15) * NoOfOpenCards) - 1);
                                  SetDrawOpenDeckCards(cards);
                                break;
                            #endregion

                            #region REFOLD
                            // Hides the folded cards of the seat in cmd[2] and holds later
                            // commands for 800 ms.
                            case "REFOLD":
                                SetAnimationDuration(800);
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[2]), "HIDECARDSFOLD", new string[] { "" }));
                                break;
                            #endregion

                            #region Players Point
                            // Each argument is "seat&…" with at least three '&' parts. Shorter or
                            // empty fields and the command name are skipped, and each remaining
                            // entry goes to its seat.
                            case "PLAYERSPOINTS":

                                var parts = cmd.Where(item => !item.Contains("PLAYERSPOINTS") && !string.IsNullOrEmpty(item))
                                   .Select(item => item.Split('&'))
                                   .Where(fields => fields.Length >= 3);
                                if (parts != null)
                                {
                                    foreach (string[] field in parts)
                                    {
                                        UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(field[0]), "PLAYERSPOINTS", field));
                                    }
                                }
                                break;
                            #endregion

                            #region Winner
                            // The current hand id is kept as PrevHandId before the view shows the
                            // winner.
                            case "WINNER":
                                PrevHandId = ThisHandId;

                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                // Unlike PLAYERS, this email match is case-sensitive.
                                if (App.objMainUserViewModel.UserEmail == Convert.ToString(cmd[1]))
                                {
                                    TotalWinnerCount = TotalWinnerCount + 1;
                                }
                                break;
                            #endregion
                            #region  CobraCard combination
                            // The seat for the combination is in cmd[3], and the table-wide
                            // handler runs first. Later commands wait 500 ms.
                            case "CRDCOMBINATION":
                                SetAnimationDuration(500);
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[3]), "CRDCOMBINATION", cmd));
                                break;
                            #endregion
                            #region Add On
                            case "ADDONCHIPS":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Tourney finished
                            case "TOURNAMENTFINISHED":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Re-buy count
                            case "REBUYCOUNT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Re-buy break
                            case "REBUYBREAK":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RE BUY FAILED
                            case "REBUYFAILED":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RE-BUY POPUP
                            case "REBUYPOPUP":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region RE BUY EXPIRED
                            case "REBUYPERIODEXPIRED":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region Re buy active
                            case "ACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region  Re buy deactive
                            case "DEACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            case "REBUYTHRESHOLDDONE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #region NEWTABLE ID
                            case "NEWTABLEID":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region  START TOURNEY
                            case "STARTTOURNAMENT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region LEVEL PANEL
                            // A new level overwrites both the blinds and the stake limits with
                            // cmd[1] and cmd[2], and sets the ante from cmd[3]. Convert.ToSingle
                            // uses the current culture.
                            case "LEVEL":
                                SmallBlind = MinStake = Convert.ToSingle(cmd[1]);
                                BigBlind = MaxStake = Convert.ToSingle(cmd[2]);
                                Ante = Convert.ToSingle(cmd[3]);
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region LEVEL TIME
                            case "LEVELTIME":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region  TABLE
                            // An empty rank field clears MyRank.
                            case "MYRANK":
                                if (cmd[1] != "")
                                    MyRank = cmd[1];
                                else
                                    MyRank = "";
                                break;
                            #endregion
                            #region BREAK TIME
                            // Holds later commands for two seconds while the table clears for the
                            // break.
                            case "BREAKTIME":
                                SetAnimationDuration(2000);
                                SetClearTableActionWithAnimation();
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region LOCATION NOT ALLOWED
                            // A location check failed. A watcher still holding a reservation
                            // releases it, if connected, by sending UNRESERVE with the reserved
                            // seat. The reservation is then reset to 0.
                            case "GEOLOGOUT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                if (MySeatNo <= 0)
                                {
                                    if(CobraSocketManager.IsConnected)
                                    CobraSocketManager.SendAsync(string.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, SeatNoForReserve));
                                }
                                SeatNoForReserve = 0;
                                break;
                            #endregion
                            #region TABLE START
                            case "STARTTABLE":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion

                            #region MUCK
                            case "SHOWMUCK":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[3]), "SHOWMUCK", cmd));
                                break;
                            #endregion

                            #region FEATURE
                            case "FEATUREDITEMCOUNT":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), "FEATUREDITEMCOUNT", cmd));
                                break;
                            #endregion
                            #region TIMEBANK
                            case "ACTIVATETIMEBANK":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[2]), "ACTIVATETIMEBANK", cmd));
                                break;
                            #endregion
                            #region AVATER
                            case "MYAVATAR":
                                UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                break;
                            #endregion
                            #region SPONSOR
                            // cmd[2] is the logo and cmd[3] the link. An empty logo uses the
                            // default sponsor size. A line with fewer than four fields ends in the
                            // catch, which also uses the default size.
                            case "TBLSPONSOR":
                                try
                                {
                                    if (cmd.Length >= 2)
                                    {
                                        SponserLogo = (string)cmd[2].ToString();
                                        if ((string)cmd[2].ToString() == "")
                                        {
                                            SetDefaultSponserSize.Invoke(false);
                                        }
                                        else
                                        {
                                            SetDefaultSponserSize.Invoke(true);
                                        }
                                        SponserLink = (string)cmd[3].ToString();
                                    }
                                    else
                                    {
                                        SetDefaultSponserSize.Invoke(false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SetDefaultSponserSize.Invoke(false);
                                }
                                break;
                            #endregion
                            #region ADD ON MESSAGE
                            // For the add-on countdown text, fixed English phrases are replaced
                            // with translated ones before display. Any other broadcast is shown as
                            // received.
                            case "GSMBROADCASTINVITATION":
                                if (cmd[1].Contains("secs. to take an ADD-ON"))
                                {
                                    cmd[1] = cmd[1].Replace("Hurry Up... Still", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgHurryUp"))).Replace("You have", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgYouHaveCaptlize"))).Replace("you have", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgYouHave"))).Replace("min to", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgMinTo"))).Replace("secs. to take an ADD-ON", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgSecToTakeAddOn")));
                                }
                                CustomToast.CustomeTableAlert(cmd[1], (-160));
                                break;
                            #endregion
                            #region FINAL TABLE
                            case "FINALTBL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region ICM VISIBLE
                            case "VISIBLEICM":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region FINAL DEAL
                            case "FINALDEAL":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region ICM AGREED
                            case "ICMAGREEDCOUNT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region PROGRESSIVE
                            // cmd[1] is a '|'-separated list of ':'-separated entries, with the
                            // seat at index 1. For example, "a:4:b" goes to seat 4 as BOUNTYAMOUNT
                            // with all three parts.
                            case "PROGRESSIVE":
                                string[] playerProgressiveArrayInfo = cmd[1].Split('|').ToArray();
                                for (int i = 0; i < playerProgressiveArrayInfo.Length; i++)
                                {
                                    var indiplayerProInfo = playerProgressiveArrayInfo[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(indiplayerProInfo[1]), "BOUNTYAMOUNT", indiplayerProInfo));
                                }
                                break;
                            #endregion
                            #region SINGLE BOUNTY
                            // Same format and handling as PROGRESSIVE.
                            case "SINGLEBOUNTYUPDATE":
                                string[] playerArrayInfo = cmd[1].Split('|').ToArray();
                                for (int i = 0; i < playerArrayInfo.Length; i++)
                                {
                                    var indiplayerInfo = playerArrayInfo[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(Convert.ToInt32(indiplayerInfo[1]), "BOUNTYAMOUNT", indiplayerInfo));
                                }
                                break;
                            #endregion
                            #region BOUNTYHUNTERMSG
                            case "BOUNTYHUNTERMSG":
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.CustomeTableAlert(cmd[1], -160);
                                break;
                            #endregion
                            #region TOURNAMENTPAYOUT
                            case "TOURNAMENTPAYOUT":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            #region TOURNAMENTPAYOUT
                            case "CLEARBREAK":
                                UpdateGameTableAllCommands?.Invoke(new BraroDex.Views.GameTables.CmdEventArgs(0, cmd[0], cmd));
                                break;
                            #endregion
                            // The rake settings shown for the table are updated from the server.
                            case "GAMERAKE":
                                RPercent = cmd[1];
                                MRake = cmd[2];
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception exINNER)
                    {
                        ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {0} || FullCmd = {1} || [MESSAGE : {2} ,STACK TRACE : {3}]", cmd[0], test, exINNER.Message, exINNER.StackTrace));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR AT PROCEESS ALL COMMNADS ,MESSAGE : {0} ,STACK TRACE : {1} ,CMD: {2}", ex.Message, ex.StackTrace, CaptureCommand));
            }
            finally
            {
                // Cleared outside the lock. The check below restarts processing when lines arrived
                // while other callers were turned away by isrunning.
                isrunning = false;

            }
            // The restart happens only when lines remain and no animation is holding the queue.
            // Otherwise the end of the animation restarts processing.
            if (MessageQueue.Count != 0 && !IsAnimating)
                return ProcessAllCommands();
            return Task.CompletedTask;
        }
        /// <summary>
        /// The view uses this to hold the queue (true) or release it (false). Releasing starts
        /// processing at once, so commands held during a view animation resume without waiting for
        /// the next socket read.
        /// </summary>
        public async Task SetAnimationDuration(bool IsStop)
        {
            try
            {
                IsAnimating = IsStop;
                if (IsAnimating == false)
                {
                    ProcessAllCommands();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - SetAnimationDuration(bool IsStop), MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Holds the queue for the given milliseconds and then resumes processing. Commands call it
        /// without await, so their own line finishes, but the loop stops before the next line.
        /// </summary>
        public async Task SetAnimationDuration(int delay)
        {
            try
            {
                IsAnimating = true;
                // If TokenSource is cancelled, the delay throws. The catch logs it, and the two
                // lines that clear IsAnimating and resume the queue do not run.
                await Task.Delay(delay, TokenSource.Token);
                IsAnimating = false;
                ProcessAllCommands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - SetAnimationDuration(int delay), MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Runs the action after the delay on the thread that resumes the await. A cancelled
        /// TokenSource logs an exception instead of running the action.
        /// </summary>
        public async Task DelayActionAsync(int delay, Action action)
        {
            try
            {
                await Task.Delay(delay, TokenSource.Token);
                action();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - DelayActionAsync, MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
            }
        }
        private string _BombPotImage = "imgBombpot.png";
        private bool _IsVisibleGestureAnimation = true;
        private readonly TimeSpan _heartbeatInterval = TimeSpan.FromSeconds(6); // send ping every 6 sec
        private readonly TimeSpan _timeout = TimeSpan.FromSeconds(15); // if no response in 15 sec, reconnect

        #region SPONSOR IMAGE
        private string _tableBackground = "CobraGameTable1";
        private string _mainTableBackground = "Tablebgmain";
        /// <summary>
        /// The table deck starts with the configured card back. BACKCARDS and CLOSEDCARDOPEN
        /// replace it later.
        /// </summary>
        private string _TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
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
        private string _RebuyCount = "NO";
        private string _SponserLogo = "TableLogo";
        private string _SponserLink = "";
        public string TableBackground
        {
            get { return _tableBackground; }
            set
            {
                SetProperty(ref _tableBackground, value);
            }
        }
        public string MainTableBackground
        {
            get { return _mainTableBackground; }
            set
            {
                SetProperty(ref _mainTableBackground, value);
            }
        }
        private string _LevelTime;
        public string LevelTime
        {
            get { return _LevelTime; }
            set
            {
                SetProperty(ref _LevelTime, value);
            }
        }
        #endregion
        #region GAMEPLY IMAGE
        public string TableDealCard
        {
            get { return _TableDealCard; }
            set
            {
                SetProperty(ref _TableDealCard, value);
            }
        }
        #endregion
        #region Prefolf Table
        private bool _IsPreFlopTable;
        public bool IsPreFlopTable
        {
            get { return _IsPreFlopTable; }
            set
            {
                SetProperty(ref _IsPreFlopTable, value);
            }
        }
        #endregion
        #region IsPlayerChipsVisible
        private bool _IsPlayerChipsVisible;
        public bool IsPlayerChipsVisible
        {
            get { return _IsPlayerChipsVisible; }
            set
            {
                SetProperty(ref _IsPlayerChipsVisible, value);
            }
        }
        #endregion

        #region EMOJIS SOURCE
        public string EmojiMoverSrc1
        {
            get { return _EmojiMoverSrc1; }
            set
            {
                SetProperty(ref _EmojiMoverSrc1, value);
            }
        }
        public string EmojiMoverSrc2
        {
            get { return _EmojiMoverSrc2; }
            set
            {
                SetProperty(ref _EmojiMoverSrc2, value);
            }
        }
        public string EmojiMoverSrc3
        {
            get { return _EmojiMoverSrc3; }
            set
            {
                SetProperty(ref _EmojiMoverSrc3, value);
            }
        }
        public string EmojiMoverSrc4
        {
            get { return _EmojiMoverSrc4; }
            set
            {
                SetProperty(ref _EmojiMoverSrc4, value);
            }
        }
        public string EmojiMoverSrc5
        {
            get { return _EmojiMoverSrc5; }
            set
            {
                SetProperty(ref _EmojiMoverSrc5, value);
            }
        }
        public string EmojiMoverSrc6
        {
            get { return _EmojiMoverSrc6; }
            set
            {
                SetProperty(ref _EmojiMoverSrc6, value);
            }
        }
        public string EmojiMoverSrc7
        {
            get { return _EmojiMoverSrc7; }
            set
            {
                SetProperty(ref _EmojiMoverSrc7, value);
            }
        }
        public string EmojiMoverSrc8
        {
            get { return _EmojiMoverSrc8; }
            set
            {
                SetProperty(ref _EmojiMoverSrc8, value);
            }
        }
        public string EmojiMoverSrc9
        {
            get { return _EmojiMoverSrc9; }
            set
            {
                SetProperty(ref _EmojiMoverSrc9, value);
            }
        }
        public string EmojiMoverSrc10
        {
            get { return _EmojiMoverSrc10; }
            set
            {
                SetProperty(ref _EmojiMoverSrc10, value);
            }
        }
        #endregion
        #region RebuyCount
        public string RebuyCount
        {
            get { return _RebuyCount; }
            set
            {
                SetProperty(ref _RebuyCount, value);
            }
        }
        #endregion
        #region Is Tourney
        private bool _IsTourney;
        public bool IsTourney
        {
            get
            {
                return _IsTourney;
            }
            set
            {
                SetProperty(ref _IsTourney, value);
            }
        }
        #endregion
        #region SPONSOR LOGO
        public string SponserLogo
        {
            get { return _SponserLogo; }
            set
            {
                SetProperty(ref _SponserLogo, value);
            }
        }
        public string SponserLink
        {
            get { return _SponserLink; }
            set
            {
                SetProperty(ref _SponserLink, value);
            }
        }
        #endregion
        #region Is Visible BOMPPOT OR NOT
        private bool _IsVisibleBombPot;
        public bool IsVisibleBombPot
        {
            get { return _IsVisibleBombPot; }
            set
            {
                SetProperty(ref _IsVisibleBombPot, value);
            }
        }
        #endregion
        #region Bombpot IMAGE
        public string BombPotImage
        {
            get { return _BombPotImage; }
            set
            {
                SetProperty(ref _BombPotImage, value);
            }
        }
        #endregion
        #region RESERVATION
        /// <summary>
        /// The seat the user is reserving. INSUFFICIENTCREDIT and INSUFFICIENTBALANCE reset it to
        /// -1 and GEOLOGOUT to 0.
        /// </summary>
        private int _SeatNoForReserve;
        public int SeatNoForReserve
        {
            get
            {
                return _SeatNoForReserve;
            }
            set
            {
                SetProperty(ref _SeatNoForReserve, value);
            }
        }
        #endregion
        #region MY RANK
        private string _MyRank;
        public string MyRank
        {
            get
            {
                return _MyRank;
            }
            set
            {
                SetProperty(ref _MyRank, value);
            }
        }
        private string _TourenyWinnerName;
        public string TourenyWinnerName
        {
            get
            {
                return _TourenyWinnerName;
            }
            set
            {
                SetProperty(ref _TourenyWinnerName, value);
            }
        }
        #endregion
        /// <summary>
        /// PLAYERCARDS and the "Blind Refund." restart set this to false before the view is called.
        /// </summary>
        private bool _IsClearTableWithAnimation;
        public bool IsClearTableWithAnimation
        {
            get
            {
                return _IsClearTableWithAnimation;
            }
            set
            {
                SetProperty(ref _IsClearTableWithAnimation, value);
            }
        }
        #region Gestureanimation
        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set
            {
                SetProperty(ref _IsVisibleGestureAnimation, value);
            }
        }
        #endregion
        #region FramePopMassage
        private bool _IsVisiblePopMassage;
        public bool IsVisiblePopMassage
        {
            get
            {
                return _IsVisiblePopMassage;
            }
            set
            {
                SetProperty(ref _IsVisiblePopMassage, value);
            }
        }
        private string _PopMassage = "";
        public string PopMassage
        {
            get { return _PopMassage; }
            set
            {
                SetProperty(ref _PopMassage, value);
            }
        }
        private bool _IsVisibleIamback;
        public bool IsVisibleIamback
        {
            get
            {
                return _IsVisibleIamback;
            }
            set
            {
                SetProperty(ref _IsVisibleIamback, value);
            }
        }
        private bool _IsOpenPlayerSeatControlVisible;
        public bool IsOpenPlayerSeatControlVisible
        {
            get { return _IsOpenPlayerSeatControlVisible; }
            set { SetProperty(ref _IsOpenPlayerSeatControlVisible, value); }
        }
        private bool _IsSeatControlVisibleWithContainer;
        public bool IsSeatControlVisibleWithContainer
        {
            get { return _IsSeatControlVisibleWithContainer; }
            set { SetProperty(ref _IsSeatControlVisibleWithContainer, value); }
        }
        private bool _IsVisiblePlayerSeatControlIcon;
        public bool IsVisiblePlayerSeatControlIcon
        {
            get { return _IsVisiblePlayerSeatControlIcon; }
            set { SetProperty(ref _IsVisiblePlayerSeatControlIcon, value); }
        }
        private bool _IsPlayerView;
        public bool IsPlayerView
        {
            get { return _IsPlayerView; }
            set { SetProperty(ref _IsPlayerView, value); }
        }
        private bool _IsObserveLeavingTable;
        public bool IsObserveLeavingTable
        {
            get { return _IsObserveLeavingTable; }
            set { SetProperty(ref _IsObserveLeavingTable, value); }
        }
        private bool _IsVisibleObserverLeavingMessage;
        public bool IsVisibleObserverLeavingMessage
        {
            get { return _IsVisibleObserverLeavingMessage; }
            set { SetProperty(ref _IsVisibleObserverLeavingMessage, value); }
        }
        private string _ObserveLeavingMessage = "";
        public string ObserveLeavingMessage
        {
            get { return _ObserveLeavingMessage; }
            set { SetProperty(ref _ObserveLeavingMessage, value); }
        }
        private bool _IsTableGameStarted;
        public bool IsTableGameStarted
        {
            get { return _IsTableGameStarted; }
            set { SetProperty(ref _IsTableGameStarted, value); }
        }
        private bool _IsVisibleShowDeclarePanel;
        public bool IsVisibleShowDeclarePanel
        {
            get { return _IsVisibleShowDeclarePanel; }
            set { SetProperty(ref _IsVisibleShowDeclarePanel, value); }
        }
        private bool _IsPlayerActionButtonsVisible;
        public bool IsPlayerActionButtonsVisible
        {
            get { return _IsPlayerActionButtonsVisible; }
            set { SetProperty(ref _IsPlayerActionButtonsVisible, value); }
        }
        private bool _IsVisibleAutoDeclareButton;
        public bool IsVisibleAutoDeclareButton
        {
            get { return _IsVisibleAutoDeclareButton; }
            set { SetProperty(ref _IsVisibleAutoDeclareButton, value); }
        }
        private bool _IsDiscardButtonVisible;
        public bool IsDiscardButtonVisible
        {
            get { return _IsDiscardButtonVisible; }
            set { SetProperty(ref _IsDiscardButtonVisible, value); }
        }
        private int _ShowActionButtons;
        public int ShowActionButtons
        {
            get { return _ShowActionButtons; }
            set { SetProperty(ref _ShowActionButtons, value); }
        }
        private bool _TableGameSettingsPopup;
        public bool TableGameSettingsPopup
        {
            get { return _TableGameSettingsPopup; }
            set { SetProperty(ref _TableGameSettingsPopup, value); }
        }
        private bool _TableGameExitPopup;
        public bool TableGameExitPopup
        {
            get { return _TableGameExitPopup; }
            set { SetProperty(ref _TableGameExitPopup, value); }
        }
        private int _Tim1;
        public int Tim1
        {
            get { return _Tim1; }
            set { SetProperty(ref _Tim1, value); }
        }
        private int _Tim2;
        public int Tim2
        {
            get { return _Tim2; }
            set { SetProperty(ref _Tim2, value); }
        }
        public bool AutoDeclareValidation { get; set; }
        public int DeclaredSeat { get; set; }
        public string PlayerCardNumbers { get; set; } = "";
        public string WildCardNo { get; set; } = "";
        public string TableSpeed { get; set; } = "";
        public int WaitingState { get; set; }
        public BraroDex.Constants.Enum.eHeaderStatus PlayerStatus { get; set; }
        public string RummyImagesPath { get; set; } = "";
        #endregion
        #region PLAYER SIT COMMANDS
        /// <summary>
        /// Sends the same BACK command as SendingSITIN, with the user's email and table id.
        /// </summary>
        public void SendingIAMIN()
        {
            try
            {
                CobraSocketManager?.SendAsync(string.Format("BACK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, tableid));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel-SendingIAMIN " + ex.Message);
            }
        }
        public void SendingSITIN()
        {
            try
            {
                CobraSocketManager?.SendAsync(string.Format("BACK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, tableid));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel-SendingSITIN " + ex.Message);
            }
        }
        /// <summary>
        /// Sends SITOUT with the user's email and table id. Nothing is sent while no manager
        /// exists.
        /// </summary>
        public void SendingSITOUT()
        {
            try
            {
                CobraSocketManager?.SendAsync(string.Format("SITOUT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, tableid));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTableViewModel-SendingSITOUT " + ex.Message);
            }
        }
        #endregion
        #region EMOJI TIMER

        public bool IsEmojiTimerEnds
        {
            get => _IsEmojiTimerEnds;
            set => SetProperty(ref _IsEmojiTimerEnds, value);
        }
        public int EmojiSendTimeLeft
        {
            get => _EmojiSendTimeLeft;
            set => SetProperty(ref _EmojiSendTimeLeft, value);
        }
        /// <summary>
        /// Started by StartEmojiTimer and stopped from its own tick when the countdown ends.
        /// </summary>
        private SharedTimer EmojiSendTimer;
        private bool _IsEmojiTimerEnds = true;
        public int _EmojiSendTimeLeft = 60;

        /// <summary>
        /// Blocks emoji sending and starts a one-second countdown. Each call creates a new timer,
        /// so calling again before the end runs two countdowns on the same counter.
        /// </summary>
        internal void StartEmojiTimer()
        {
            IsEmojiTimerEnds = false;
            EmojiSendTimer = new SharedTimer(TimeSpan.FromSeconds(1), () =>
            {
                EmojiSendTimeLeft -= 1;
                // The countdown ends when it reaches 1, not 0. Starting from 60, that is after 59
                // ticks, about 59 seconds. The counter is then reset to 60 for next time.
                if (EmojiSendTimeLeft == 1)
                {
                    IsEmojiTimerEnds = true;
                    EmojiSendTimeLeft = 60;
                    EmojiSendTimer.Stop();
                }
            }).Start();
        }
        #endregion

        #region INotifyPropertyChanged stuff & Utilities
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. The explicit string arguments
        /// used elsewhere must match the bound property names exactly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the change only when the value actually differs, by the type's default equality.
        /// It returns whether it stored the new value, so setting the same string or bool again
        /// does not notify the view.
        /// </summary>
        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
                return false;

            backingField = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
