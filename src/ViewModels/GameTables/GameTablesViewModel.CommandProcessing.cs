/*
 * Drains the table's queue of tab-separated server commands and turns each one into view-model
 * state changes or calls on the table's events and action delegates. ProcessAllCommands takes a
 * non-blocking lock on MessageQueue so that only one thread dequeues at a time.
 * ProcessQueuedCommands splits each command on tabs and switches on the first field. It then
 * either updates fields such as MySeatNo, SessionID, PotValue and the blind levels, or hands the
 * split fields to UpdateGameTableAllCommands or to UpdateGameTablePlayerCommands, the latter with
 * a seat number. Both loops stop once IsAnimating is true and leave the rest of the queue for a
 * later call; many cases call SetAnimationDuration. A command that throws is logged, and the next
 * one is taken.
 */
#pragma warning disable 219 

using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;
using AppServices = LanmeRen.UtilityClasses.AppServices;

namespace BraroDex.ViewModels.GameTables
{
    #region Table
    public partial class GameTablesViewModel : Table
    {

        public Task ProcessAllCommands()
        {
            // Called from the socket thread and from SetAnimationDuration: one caller at a time works the queue, in order.
            do
            {
                // TryEnter does not block: if another caller is already draining, this one returns
                // at once and leaves the work to that caller.
                if (!System.Threading.Monitor.TryEnter(MessageQueue))
                    return Task.CompletedTask;
                // Exit sits in finally so the lock is always released. The do-while then checks
                // the queue again because a command enqueued after the inner loop's last check,
                // while this caller still held the lock, would otherwise wait for the next caller.
                try { ProcessQueuedCommands(); }
                finally { System.Threading.Monitor.Exit(MessageQueue); }
            } while (MessageQueue.Count != 0 && !IsAnimating);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes commands one at a time until the queue is empty or IsAnimating turns true. The
        /// outer catch logs anything that escapes the per-command catch and names the command
        /// through CaptureCommand. isrunning is cleared on every exit.
        /// </summary>
        private Task ProcessQueuedCommands()
        {
            try
            {
                while (MessageQueue.Count != 0 && !IsAnimating)
                {
                    string command = string.Empty;
                    // If the dequeue fails because the queue was emptied in the meantime, for
                    // example by MessageQueue.Clear, the loop ends instead of processing an empty
                    // command.
                    if (MessageQueue == null || !MessageQueue.TryDequeue(out command))
                        break;
                    // The command name comes first, then its fields. For example "POTAMT\t150.5"
                    // gives cmd[0] = "POTAMT" and cmd[1] = "150.5". Cases index fields directly,
                    // so a command with too few fields throws IndexOutOfRangeException, which the
                    // per-command catch logs before the next command is taken.
                    string[] cmd = command.Split('\t').ToArray();
                    // Kept so that the outer catch can report which command was being processed
                    // when it failed.
                    CaptureCommand = cmd[0];
                    Console.WriteLine("GAME COMMAND ->" + command);
                    // Set true before every command; only the OK case sets it back to false after
                    // the seat setup.
                    ismoveDealer = true;
                    try
                    {
                        // Unknown command names match no case and are dropped without effect.
                        switch (cmd[0])
                        {
                            case "BOMBPOT":
                                IsVisibleBombPot = true;
                                break;
                            case "INVITEALL":
                                // Forwarded as is, with 0 as the seat argument. The subscriber
                                // reads the fields itself, so nothing is checked here; many cases
                                // below follow the same pattern.
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RELOADINFO":
                                // Toasts are shown only when the table is open, its tab is active
                                // and popups are not disabled; INSUFFICIENTCREDIT,
                                // INSUFFICIENTBALANCE, SITOUTMSG and BOUNTYHUNTERMSG use the same
                                // gate.
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                {
                                    UtilityClasses.CustomToast.LongMessageTop(App.translateExtension.TranslateTextValue("TMsgCreditReload"));
                                }
                                break;
                            case "SEATAVAILABLE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "TABLENOTIFICATION":
                                try
                                {
                                    // cmd[2] selects the display style and cmd[1] holds the text.
                                    // A value of "1" shows nothing at all. Any value other than 0,
                                    // 2 or 3 reaches the default branch, so "5" gives a short
                                    // toast.
                                    if (cmd[2].ToString() != "1")
                                    {
                                        try
                                        {
                                            if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                            {
                                                switch (cmd[2].ToString())
                                                {
                                                    case "0":
                                                        UtilityClasses.CustomToast.CustomeTableAlert(cmd[1], 250);
                                                        break;
                                                    case "2":
                                                        UtilityClasses.CustomToast.LongMessageTop(cmd[1]);
                                                        break;
                                                    case "3":
                                                        UtilityClasses.CustomToast.LongMessageBottom(cmd[1]);
                                                        break;
                                                    case "1":
                                                    default:
                                                        UtilityClasses.CustomToast.ShortMessage(cmd[1]);
                                                        break;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The inner catch logs display failures separately, so
                                            // a toast error is not reported as a field error.
                                            ModCommon.TraceLog("Error GameTableVM - TABLENOTIFICATION[INNER]" + ex.Message.ToString() + ex.StackTrace);
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTableVM - TABLENOTIFICATION" + ex.Message.ToString() + ex.StackTrace);

                                }
                                break;
                            case "SITOUTMSG":
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                {
                                    // cmd[1] is trimmed before use, so " 3 " yields "...sitting
                                    // out for 3 Hands."; the Spanish text is used only when Lang
                                    // is exactly "es".
                                    UtilityClasses.CustomToast.LongMessageBottom(SettingsImplementationChanges.Lang == "es" ? $"Has sido eliminado de la mesa porque estabas sentado durante " + cmd[1].Trim() + " Manos." : $"You are removed from the table because you were sitting out for " + cmd[1].Trim() + " Hands.");
                                }
                                break;

                            case "DISABLEINVITE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "HIDERELOADPANEL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SPLIPLAYERCHIP":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "MOVESIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CLOSETABLE":
                                // Both spellings keep their own name as the command, but each
                                // passes a single "CLOSETABLE" field, so handlers see the same
                                // arguments either way.
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], new string[] { "CLOSETABLE" }));
                                break;
                            case "CLOSETBL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], new string[] { "CLOSETABLE" }));
                                break;
                            case "ISAUTHORISED":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "MAINCREDIT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "ASK_CREDIT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "DEALERBTN":
                                // SetAnimationDuration is called before the handler with a value
                                // that depends on the command (300 here, 50 for MOVE). The while
                                // condition checks IsAnimating before each dequeue, so later
                                // commands are held for as long as that flag stays set.
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CHAT":
                                // Player-routed commands take their seat from a field whose
                                // position depends on the command (cmd[2] here, cmd[1] for MOVE,
                                // cmd[3] for SHOWMUCK). A non-numeric field makes Convert.ToInt32
                                // throw, and the command is then logged and skipped.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), cmd[0], cmd));
                                break;
                            case "MESSAGECST":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "MESSAGE":
                                // MESSAGE goes to the player-command event with seat 0, not to the
                                // all-commands event.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SOUNDCHAT":

                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "TABLEINFOPLAYER":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "TABLEINFOWATCHER":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RUNITTWICEALLOW":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RUNITTWICECLOSE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "HANDSTRENGTH":
                                // Only a seated player gets hand strength; it is routed to the
                                // player's own seat under the name "HH".
                                if (MySeatNo > 0)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(MySeatNo, "HH", cmd));
                                }
                                break;
                            case "EMOJI":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CLEARTABLE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SESSION":
                                // Convert.ToInt64 throws on a non-numeric or out-of-range session
                                // field, and the per-command catch then skips the command.
                                SessionID = Convert.ToInt64(cmd[1]);
                                break;
                            case "THISHAND":
                                HandNumber = Convert.ToInt64(cmd[1]);
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CLEARSTANDUPNSITOUT":
                                // -1 marks the player as unseated throughout this code.
                                // SetAllPlayerAction, IsTourneyWatcher and the other action
                                // delegates are invoked without a null check, so they must be
                                // assigned before commands arrive, or the command throws and is
                                // skipped.
                                MySeatNo = -1;
                                SetAllPlayerAction.Invoke("CLEARMYSEATNUMBER", cmd);
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(0, "CLEARSTANDUPNSITOUT", cmd));
                                if (IsTourney)
                                {
                                    IsTourneyWatcher.Invoke(true);
                                }
                                break;
                            case "OK":
                                // Handles the seat-assignment reply: cmd[2] is the seat and cmd[3]
                                // the session. For example, seat "4" and session "9001" give
                                // MySeatNo = 4 and SessionID = 9001 and send CREDITINFO. A seat of
                                // "0" leaves the player unseated at -1. Failures are logged here
                                // with the full command.
                                try
                                {
                                    // The seat is cleared before the reply is parsed, so a seat
                                    // field of 0 or below leaves the player unseated rather than
                                    // keeping an old seat.
                                    MySeatNo = -1;
                                    SetAllPlayerAction.Invoke("CLEARMYSEATNUMBER", cmd);
                                    OpenPlayerSeatControlAction.Invoke();
                                    if (Convert.ToInt64(cmd[3]) > 0)
                                    {
                                        SessionID = Convert.ToInt64(cmd[3]);
                                    }

                                    if (Convert.ToInt32(cmd[2]) > 0)
                                    {
                                        MySeatNo = Convert.ToInt32(cmd[2]);
                                        isStandup = false;
                                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(MySeatNo, "SETMYASEATNUMBER", cmd));
                                        AppServices.DBSocketManager.SendAsync(String.Format("CREDITINFO\n"));
                                    }
                                    // This is the only place ismoveDealer goes back to false;
                                    // every other command leaves it true.
                                    ismoveDealer = false;
                                    SetPlayerSeatControlAction.Invoke();
                                    // In a tournament an unseated player switches to watcher mode.
                                    // A seated player, or any player outside a tournament, is
                                    // switched out of it.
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

                                    ModCommon.TraceLog($"ERROR AT OK cmd = {command} , [MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}]");
                                }
                                break;
                            case "JOINTBL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "WAITRANK":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CLEARJOINWAITLIST":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "TABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "NOTTABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RESERVED":
                                // cmd[1] is a comma-separated list of seats and is passed split;
                                // cmd[2] is passed through as the second argument.
                                ReserveAction.Invoke(cmd[1].Split(','), cmd[2]);
                                break;
                            case "RESERVEDSEATS":
                                MarkReserveAction.Invoke(cmd[1].Split(','));
                                break;
                            case "SEATRESERVED":
                                // SEATRESERVED marks the seat reserved. SEATUNRESERVED and
                                // SEATUNRESERVEDTOME both release it through the same call with
                                // false.
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(cmd[1]), true);
                                break;
                            case "SEATUNRESERVED":
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(cmd[1]), false);
                                break;
                            case "SEATUNRESERVEDTOME":
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(cmd[1]), false);
                                break;
                            case "PLAYERS":
                                // Emails are compared case-insensitively through ToUpper. cmd[3]
                                // is the seat, cmd[4] the email, and cmd[5] a dealer flag parsed
                                // by Convert.ToBoolean, so it must read "True" or "False" in any
                                // letter case.
                                if (App.objMainUserViewModel.UserEmail.ToUpper() == Convert.ToString(cmd[4]).ToUpper())
                                {
                                    MySeatNo = Convert.ToInt32(cmd[3]);
                                }
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "SETDETAILS", cmd));
                                if (Convert.ToBoolean(cmd[5]))
                                {
                                    // The dealer button is moved by a DEALERBTN command built here
                                    // with only the seat field; unlike a server DEALERBTN, no
                                    // animation duration is set.
                                    string[] command1 = new string[] { "DEALERBTN", cmd[3] };
                                    UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, command1[0], command1));
                                }
                                break;
                            case "INSUFFICIENTCREDIT":
                                // The failed reservation is released, and SeatNoForReserve is
                                // reset to -1 so that a later failure does not release the same
                                // seat again; the message text comes from cmd[2].
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction.Invoke(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                {
                                    UtilityClasses.CustomToast.LongMessage(cmd[2]);
                                }
                                break;
                            case "INSUFFICIENTBALANCE":
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction.Invoke(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                {
                                    UtilityClasses.CustomToast.LongMessage(cmd[2]);
                                }
                                break;
                            case "CREDIT":
                                // The seat is in cmd[2], and the command is renamed PLAYERCREDIT
                                // for the seat handler.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), "PLAYERCREDIT", cmd));
                                break;
                            case "IS_BACK":
                            case "BACK1":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "IS_SITOUT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SWAPSEATANDROID":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                // CLEARDETAILS receives "1" when this client is seated or in a
                                // tournament, and "0" otherwise. The test reads MySeatNo before
                                // the vacated seat (cmd[4]) is compared with it and possibly
                                // cleared.
                                if (MySeatNo > 0 || IsTourney)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "1" }));
                                }
                                else
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "0" }));
                                }
                                if (Convert.ToInt32(cmd[4]) == MySeatNo)
                                {
                                    MySeatNo = -1;
                                }
                                break;
                            case "ALREADY_LOGIN":
                                // The table socket is disconnected, closed and dropped. Its
                                // handlers are detached so that no further commands arrive from
                                // it, and credit info is then requested over the separate
                                // DBSocketManager connection.
                                if (objAsyncSocketClient != null)
                                {
                                    objAsyncSocketClient.ObjSocket.Disconnect(false);
                                    objAsyncSocketClient.ObjSocket.Close();
                                    objAsyncSocketClient.ObjSocket = null;
                                    objAsyncSocketClient.Connected = false;
                                    objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
                                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                }
                                AppServices.DBSocketManager.SendAsync(String.Format("CREDITINFO\n"));
                                break;
                            case "FREESEAT":
                                // A toast is shown only for seats 1 to 9. "FREESEAT\t4" shows
                                // "Seat# 4 is already occupied…", while "FREESEAT\t0" shows
                                // nothing. CREDITINFO is sent in both cases, and this toast
                                // ignores the popup gate.
                                if (Convert.ToInt32(cmd[1]) > 0 && Convert.ToInt32(cmd[1]) < 10)
                                    UtilityClasses.CustomToast.LongMessage(SettingsImplementationChanges.Lang == "es" ? $"Asiento# " + cmd[1] + " ya está ocupado por otro jugador. Por favor, inténtelo con otro asiento libre." : "Seat# " + cmd[1] + " is already occupied by other player. \n Please try other open seat.");
                                AppServices.DBSocketManager.SendAsync(String.Format("CREDITINFO\n"));
                                break;
                            case "LOGOUT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                // CLEARDETAILS gets the same "1" or "0" flag as in
                                // SWAPSEATANDROID; cmd[4] is the seat that logged out.
                                if (MySeatNo > 0 || IsTourney)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "1" }));
                                }
                                else
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[4]), "CLEARDETAILS", new string[] { "0" }));
                                }
                                if (Convert.ToInt32(cmd[4]) == MySeatNo)
                                {
                                    // Only this client's own logout reaches here. In a tournament
                                    // the seat is just cleared. When the app is closing, animation
                                    // is stopped, the queue emptied and the socket closed.
                                    // Otherwise the handlers are detached and the socket
                                    // reconnected.
                                    if (IsTourney)
                                    {
                                        MySeatNo = -1;
                                    }
                                    else if (isCloseApplication)
                                    {
                                        SetAnimationDuration(true);
                                        // Clearing the queue here also ends the drain loop,
                                        // because its next Count check sees zero.
                                        MessageQueue.Clear();
                                        CloseSocketConnection();
                                        MySeatNo = -1;
                                    }
                                    else if (!IsTourney)
                                    {
                                        objAsyncSocketClient.KeepAliveCounter = 5;
                                        objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
                                        objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                        objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                        // Pending commands from the old connection are dropped, so
                                        // they cannot be applied after the reconnect.
                                        MessageQueue.Clear();
                                        SocketReconnectForStandUp();
                                    }
                                }
                                // Runs after every LOGOUT, own seat or not: credit info is
                                // requested and the app is told to refresh its active table list
                                // and count.
                                AppServices.DBSocketManager.SendAsync(String.Format("CREDITINFO\n"));
                                MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ActiveTableListAndCount");
                                break;
                            case "ALLPLAYERCARDS":
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "ALLPLAYERCARDS", cmd));
                                break;
                            case "POSTBIGBLIND":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "POSTSMALLBLIND":
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SHUFFLECARDS":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "PLAYERCARDS":
                                // Cards are dealt through the animation action with the raw fields
                                // and through UpdateGameTable under the name ALLPLAYERCARDS. The
                                // long duration is set only after both have run.
                                IsClearTableWithAnimation = false;
                                SetPlayerCardsAnimationAction.Invoke(cmd);
                                UpdateGameTable.Invoke(new CmdEventArgs(0, command: "ALLPLAYERCARDS", cmd));
                                SetAnimationDuration(1900);
                                break;
                            case "PLAYERCARDSINGAME":
                                // cmd[3] is split on spaces and passed instead of the full field
                                // array; the seat comes from cmd[1].
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERCARDSINGAME", cmd[3].Split(' ')));
                                break;
                            case "VIEWCHIPS":
                                IsPlayerChipsVisible = true;
                                SetPlayerChipsAction.Invoke(Convert.ToInt32(cmd[1]), Convert.ToDouble(cmd[2]));
                                break;
                            case "POTCHIP":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "POTAMT":
                                // PotValue is stored before forwarding so that the handler already
                                // sees the new pot.
                                PotValue = Convert.ToDouble(cmd[1]);
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "RAKE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "MOVE":
                                SetAnimationDuration(50);
                                // The seat handler for cmd[1] runs first, then UpdateGameTableMove
                                // receives the same fields with seat 0.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "MOVEPLAYERACTION", cmd));
                                UpdateGameTableMove?.Invoke(new CmdEventArgs(0, command: "MOVEPLAYERACTION", cmd));
                                break;
                            case "PREPLAYBTNS":
                                SetAnimationDuration(50);
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(0, "PREPLAY", cmd));
                                break;
                            case "PLAYERACTION":
                                SetAnimationDuration(50);
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "PLAYERACTION", cmd));
                                break;
                            case "PLAYERSTATUS":
                                // Only cmd[2] is passed on, as the callout text for seat cmd[1].
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "CALLOUT", new string[] { cmd[2] }));
                                break;
                            case "RESTART":
                                // Only a reason that reads exactly "Blind Refund." after trimming
                                // clears the table, and it does so without animation; any other
                                // RESTART reason is ignored.
                                if (cmd[2].ToString().Trim() == "Blind Refund.")
                                {
                                    IsClearTableWithAnimation = false;
                                    SetClearTableAction.Invoke();
                                }
                                break;
                            case "CLEARINSTANCE":
                                SetAnimationDuration(300);
                                SetClearTableActionWithAnimation.Invoke();
                                break;
                            case "STARTGAME":
                                // cmd[7] and cmd[8] are the seats that get the SB and BB callouts.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[7]), "CALLOUT", new string[] { "SB" }));
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[8]), "CALLOUT", new string[] { "BB" }));
                                break;
                            case "TBLCARDS":
                                // This is the only fully guarded case: it needs at least six
                                // fields and a numeric, non-negative cmd[1], and cmd[1] to cmd[5]
                                // go to the draw action. "TBLCARDS\t-1…" draws nothing.
                                if (cmd.Length >= 6 && int.TryParse(cmd[1], out _) && Convert.ToInt32(cmd[1]) > -1)
                                    SetDrawCommunityCards.Invoke(Convert.ToInt32(cmd[1]), Convert.ToInt32(cmd[2]), Convert.ToInt32(cmd[3]), Convert.ToInt32(cmd[4]), Convert.ToInt32(cmd[5]));
                                break;
                            case "RUNNINGTWICEROUND1":
                                // The duration is set before the check, so the pause applies even
                                // when cmd[1] is -1. Round 1 passes cmd[1] to cmd[3], while rounds
                                // 2 and 3 pass only cmd[1] with -1 for the rest; ROUND1 to ROUND3
                                // follow the same pattern.
                                SetAnimationDuration(1500);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetRITTableRoundAction.Invoke(1, Convert.ToInt32(cmd[1]), Convert.ToInt32(cmd[2]), Convert.ToInt32(cmd[3]));
                                break;
                            case "RUNNINGTWICEROUND2":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetRITTableRoundAction.Invoke(2, Convert.ToInt32(cmd[1]), -1, -1);
                                break;
                            case "RUNNINGTWICEROUND3":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetRITTableRoundAction.Invoke(3, Convert.ToInt32(cmd[1]), -1, -1);
                                break;
                            case "ROUND1":
                                SetAnimationDuration(1500);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetTableRoundAction.Invoke(1, Convert.ToInt32(cmd[1]), Convert.ToInt32(cmd[2]), Convert.ToInt32(cmd[3]));
                                break;
                            case "ROUND2":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetTableRoundAction.Invoke(2, Convert.ToInt32(cmd[1]), -1, -1);
                                break;
                            case "ROUND3":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(cmd[1]) > -1)
                                    SetTableRoundAction.Invoke(3, Convert.ToInt32(cmd[1]), -1, -1);
                                break;
                            case "REFOLD":
                                SetAnimationDuration(800);
                                // The fold is applied to seat cmd[2] with a single empty field.
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), "HIDECARDSFOLD", new string[] { "" }));
                                break;
                            case "WINNER":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                // The all-commands event fires first, so a later parse error does
                                // not stop it. An empty cmd[12] means a single winner at seat
                                // cmd[3]; the amount is the part of cmd[4] before '#', so "250#x"
                                // shows "250".
                                if (String.IsNullOrWhiteSpace(cmd[12]))
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "CALLOUT", new string[] { "WINNER", cmd[4].Split('#')[0] }));
                                }
                                else
                                {
                                    // Seats come from the text before the first ';', after the
                                    // first ':', split on commas. With "1:2,5;…" seats 2 and 5
                                    // each get a SPLIT callout. A value without ':' throws and is
                                    // logged.
                                    var seats = cmd[12].Split(';')[0].Split(':')[1].Split(',').ToArray();
                                    for (int i = 0; i < seats.Length; i++)
                                    {
                                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(seats[i]), "CALLOUT", new string[] { "SPLIT", cmd[4].Split('#')[0] }));
                                    }
                                }
                                // Unlike PLAYERS, this email comparison is case-sensitive.
                                if (App.objMainUserViewModel.UserEmail == Convert.ToString(cmd[1]))
                                {
                                    TotalWinnerCount++;
                                }
                                break;
                            case "WINNERRIT":
                                if (!String.IsNullOrWhiteSpace(cmd[1]))
                                {
                                    // Uses the same seat format as WINNER, read from cmd[1], with
                                    // the amount taken from cmd[2] before '#'.
                                    var seats = cmd[1].Split(';')[0].Split(':')[1].Split(',').ToArray();
                                    for (int i = 0; i < seats.Length; i++)
                                    {
                                        UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(seats[i]), "CALLOUT", new string[] { "WINNERRIT", cmd[2].Split('#')[0] }));
                                    }
                                }
                                break;
                            case "CRDCOMBINATION":
                                SetAnimationDuration(500);
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "CRDCOMBINATION", cmd));
                                break;
                            case "ADDONCHIPS":
                                // The wait does not hold the queue: break runs at once and later
                                // commands keep being processed. After the wait, the continuation
                                // runs on TaskScheduler.Current outside the queue lock. Because
                                // ContinueWith has no options, cancelling TokenSource ends the
                                // wait early, but the clear still runs.
                                Task.Delay(3000, TokenSource.Token).ContinueWith((t) =>
                                {
                                    SetClearTableActionWithAnimation.Invoke();
                                    UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                }, TaskScheduler.Current);
                                break;
                            case "TOURNAMENTFINISHED":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "REBUYCOUNT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "REBUYBREAK":
                                Task.Delay(3000, TokenSource.Token).ContinueWith((t) =>
                                {
                                    SetClearTableActionWithAnimation.Invoke();
                                    UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                }, TaskScheduler.Current);
                                break;
                            case "REBUYFAILED":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "REBUYPOPUP":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "REBUYPERIODEXPIRED":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "ACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "DEACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "REBUYTHRESHOLDDONE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "NEWTABLEID":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "STARTTOURNAMENT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "LEVEL":
                                // The chained assignment sets SmallBlind and MinStake from cmd[1]
                                // and BigBlind and MaxStake from cmd[2]. "LEVEL\t50\t100\t10"
                                // gives blinds 50/100 and ante 10.
                                SmallBlind = MinStake = Convert.ToSingle(cmd[1]);
                                BigBlind = MaxStake = Convert.ToSingle(cmd[2]);
                                Ante = Convert.ToSingle(cmd[3]);

                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "LEVELTIME":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "MYRANK":
                                // MyRank takes cmd[1] as text, and an empty field clears it.
                                if (cmd[1] != "")
                                    MyRank = cmd[1];
                                else
                                    MyRank = "";
                                break;
                            case "MOVEANTE":
                                SetAnimationDuration(700);
                                // The pot comes from cmd[1] and is set after the pause and before
                                // forwarding.
                                PotValue = Convert.ToDouble(cmd[1]);

                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "BREAKTIME":
                                SetAnimationDuration(2000);
                                SetClearTableActionWithAnimation.Invoke();
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "GEOLOGOUT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                // An unseated player releases the reserved seat over the table
                                // socket with a tab-separated, newline-terminated UNRESERVE.
                                // SeatNoForReserve is reset to 0 in every case; like -1, any value
                                // of 0 or below fails the > 0 tests in the insufficient-credit
                                // cases.
                                if (MySeatNo <= 0)
                                    if (objAsyncSocketClient.SendCommand != null)
                                        objAsyncSocketClient.SendCommand.Execute(String.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, SeatNoForReserve));
                                SeatNoForReserve = 0;
                                break;
                            case "STARTTABLE":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "SHOWMUCK":
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[3]), "SHOWMUCK", cmd));
                                break;
                            case "FEATUREDITEMCOUNT":
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), "FEATUREDITEMCOUNT", cmd));
                                break;
                            case "SENDCREDITFORM":
                                // The credit popup is opened directly, with no field read and no
                                // popup gate.
                                OpenCustomCreditPopup.Invoke();
                                break;
                            case "ACTIVATETIMEBANK":
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[2]), "ACTIVATETIMEBANK", cmd));
                                break;
                            case "MYAVATAR":
                                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(cmd[1]), cmd[0], cmd));
                                break;
                            case "TBLSPONSOR":
                                try
                                {
                                    // cmd[2] is the logo, and an empty one restores the default
                                    // sponsor size; cmd[3] is the link. Any exception here is
                                    // absorbed by the local catch, which falls back to
                                    // SetDefaultSponserSize(false). With only three fields the
                                    // logo is updated but the link keeps its old value.
                                    if (cmd.Length >= 2)
                                    {
                                        SponserLogo = cmd[2].ToString();
                                        if (cmd[2].ToString() == "")
                                        {
                                            SetDefaultSponserSize.Invoke(false);
                                        }
                                        else
                                        {
                                            SetDefaultSponserSize.Invoke(true);
                                        }
                                        SponserLink = cmd[3].ToString();

                                    }
                                    else
                                    {
                                        SetDefaultSponserSize.Invoke(false);
                                    }

                                }

                                catch (Exception)
                                {
                                    SetDefaultSponserSize.Invoke(false);
                                }


                                break;
                            case "GSMBROADCASTINVITATION":
                                // Only add-on reminders are translated. Replace is case-sensitive,
                                // so "You have" and "you have" each need their own entry, and the
                                // longer phrases are replaced before the shorter fragments inside
                                // them.
                                if (cmd[1].Contains("secs. to take an ADD-ON"))
                                {
                                    cmd[1] = cmd[1].Replace("Hurry Up... Still", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgHurryUp")))
                                        .Replace("You have", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgYouHaveCaptlize")))
                                        .Replace("you have", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgYouHave")))
                                        .Replace("min to", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgMinTo")))
                                        .Replace("secs. to take an ADD-ON", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgSecToTakeAddOn")));
                                }
                                // The toast is shown whether or not the text was translated, and
                                // it is not subject to the popup gate.
                                UtilityClasses.CustomToast.ShortMessage(cmd[1]);
                                break;
                            case "FINALTBL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "VISIBLEICM":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "FINALDEAL":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "ICMAGREEDCOUNT":
                            case "ICMDECLINED":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "PROGRESSIVE":
                                // cmd[1] is a '|'-separated list of ':'-separated entries, and the
                                // second part of each entry is the seat. "a:3:120|b:5:80" sends
                                // ["a","3","120"] to seat 3 and ["b","5","80"] to seat 5;
                                // SINGLEBOUNTYUPDATE reads the same format.
                                var _progressiveList = cmd[1].Split('|').ToArray();
                                for (int i = 0; i < _progressiveList.Length; i++)
                                {
                                    var _progressive = _progressiveList[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(_progressive[1]), "BOUNTYAMOUNT", _progressive));
                                }
                                break;
                            case "SINGLEBOUNTYUPDATE":
                                var _bountyList = cmd[1].Split('|').ToArray();
                                for (int i = 0; i < _bountyList.Length; i++)
                                {
                                    var _bounty = _bountyList[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(Convert.ToInt32(_bounty[1]), "BOUNTYAMOUNT", _bounty));
                                }
                                break;
                            case "BOUNTYHUNTERMSG":
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                {
                                    UtilityClasses.CustomToast.LongMessage(cmd[1]);
                                }
                                break;
                            case "TOURNAMENTPAYOUT":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "CLEARBREAK":
                                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, cmd[0], cmd));
                                break;
                            case "GAMERAKE":
                                // Both values are stored as text without parsing.
                                RPercent = cmd[1];
                                MRake = cmd[2];
                                break;
                        }

                    }

                    catch (Exception ex)
                    {
                        // Catching per command means one malformed command is logged with its full
                        // text, and the loop goes on to the next command.
                        ModCommon.TraceLog($"ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {cmd[0]} || FullCmd = {command} || [MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}]");

                    }


                }

            }
            catch (Exception ex)
            {

                ModCommon.TraceLog($"ERROR AT PROCEESS ALL COMMNADS ,MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace} ,CMD: {CaptureCommand}");

            }
            finally
            {
                // Cleared on every exit, including when the loop stops because an animation
                // started.
                isrunning = false;
            }
            return Task.CompletedTask;

        }

    }
    #endregion



}
