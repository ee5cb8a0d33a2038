/*
 * Holds the state for one part of the partial game table view model. It declares events that
 * announce table updates, and delegate fields and commands that carry animations and seat, card,
 * chip and round changes. It also holds the flags, counters and timers that the class's other
 * parts share. None of the events, delegates, commands, timers or the socket client is assigned
 * here, so each stays null until something sets it.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;
using Plugin.Permissions;
using Plugin.Settings;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Views;
using System;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroDex.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {

        #region Events

        /// <summary>
        /// A field-like event stays null until a handler subscribes, so raising it without a check
        /// throws.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTable;
        public event NotifyChildDelegate UpdateGameTableMove;
        public event NotifyChildDelegate UpdateGameTableAllCommands;
        public event NotifyChildDelegate UpdateGameTablePlayerCommands;
        #endregion

        #region Action Delegates
        
        /// <summary>
        /// Unlike the events, these public delegate fields can be invoked or overwritten by any
        /// outside code. Assigning one with = replaces every handler it held before.
        /// </summary>
        public Action AnimateCallOut;
        public Action StartProgressBar;
        public Action StartOpenCardAnimation;
        /// <summary>
        /// The protected setters mean only this class and its subclasses can assign the commands,
        /// while views can only read and execute them.
        /// </summary>
        public ICommand Animate { get; protected set; }
        public ICommand StartProgress { get; protected set; }
        public ICommand OpenCardAnimation { get; protected set; }
        public bool ismoveDealer = false;
        public Action OpenPlayerSeatControlAction;
        public Action SetPlayerSeatControlAction;
        public Action<string[], string> ReserveAction;
        public Action<string[]> MarkReserveAction;
        public Action<int, bool> SetReserveUnReserveAction;
        public Action<string[]> SetPlayerCardsAnimationAction;
        public Action<int, string[]> ShowPlayerCards;
        public Action<int, double> SetPlayerChipsAction;
        public Action SetClearTableAction;
        public Action SetClearTableActionWithAnimation;
        public Action<int, int, int, int> SetTableRoundAction;
        public Action<int, int, int, int> SetRITTableRoundAction;
        public Action<int, int, int, int, int> SetDrawCommunityCards;
        public Action OpenCustomCreditPopup;
        public Action<bool> NoInternetConnection;
        public Action<bool> IsTourneyWatcher;
        public Action<bool> SetDefaultSponserSize;
        public Action<bool> GettingGpsLocationLodder;
        public Action<string, string[]> SetAllPlayerAction;

        #endregion
        /// <summary>
        /// The class has no socket client until something assigns this public field.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient;
        public bool isCloseApplication = false;
        public bool isStandup = false;
        public bool IsFocusOnTable = false;
        public bool IsFold = false;
        /// <summary>
        /// The hand statistics start at zero and are typed double rather than int.
        /// </summary>
        public double TotalHndCount = 0;
        public double BigBlindCount = 0;
        public double SmallBlindCount = 0;
        public double TotalFoldCount = 0;
        public double TotalFlopCount = 0;
        public double TotalWinnerCount = 0;
        public bool IsGameTabActive = false;
        /// <summary>
        /// These private timers are null until created, so any code that stops or disposes them has
        /// to allow for the unset case.
        /// </summary>
        SharedTimer EmojiSendTimer;
        SharedTimer SocketReconnectTimer;
        public bool IsAnimating = false;
        bool isrunning = false;
        string _LevelTime;
        /// <summary>
        /// Only _IsPreFlopTable starts true; the other three backing flags start false.
        /// </summary>
        bool _IsPreFlopTable = true, _IsPlayerChipsVisible = false, _IsTourney = false,
            _IsVisibleBombPot = false;
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so it differs from any non-negative seat
        /// number until assigned.
        /// </summary>
        int _SeatNoForReserve = -1;
        string _MyRank, _TourenyWinnerName;
        public bool IsClearTableWithAnimation = false;
    }
}
