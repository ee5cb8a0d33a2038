/*
 * Handles the Cobra game table page's popup and command traffic. AddPopups creates the chat,
 * profile, settings, watcher and exit popups and routes their string-array commands into
 * All_PopupCommand. That dispatcher switches on the first element and then changes view-model
 * flags, opens pages or popups, or writes tab-separated, newline-terminated messages to the table
 * socket. PlayersServerActions gives the base table object to the ten seat controls and subscribes
 * view-model actions to handlers here that set turn timers, set action buttons and clear the
 * table. Most methods catch and log their own exceptions through ModCommon.TraceLog, so a failure
 * ends the current step without reaching the caller.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CobraGameTable;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.Chat;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.Views.GameTables.SubViews;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Enum = BraroDex.Constants.Enum;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds the popup objects that the command cases below call into. Commands that touch
        /// these popups assume this method has already run. Any exception while building them is
        /// logged, and the popups after the failing one stay unassigned.
        /// </summary>
        public void AddPopups()
        {
            try
            {
                ObjChatBox = new ChatBox();
                // The chat box sends straight to SendChatToServer instead of through the
                // dispatcher. This means a plain chat send skips the popup-flag reset that
                // All_PopupCommand does at its end.
                ObjChatBox.ChatCommand += SendChatToServer;

                ObjShowOwnProfileData = new ShowOwnProfileDataForCobra();
                // Each profile and exit popup raises the same string-array format that
                // All_PopupCommand switches on. Element 0 must match one of its case labels.
                ObjShowOwnProfileData.PopupCommand += async (obj) => { await All_PopupCommand(obj); };

                ObjShowOtherProfileData = new ShowOtherProfileDataForCobra();
                ObjShowOtherProfileData.PopupCommand += async (obj) => { await All_PopupCommand(obj); };

                // The settings and watcher popups are not subscribed here. The "TableSetting" and
                // "Wattchers" cases open them directly.
                ObjTableSetttings = new CobraGameTableSettingPopup();
                ObjplayerWattchers = new TableWattchers();
                ObjTableExitPopup = new TableExitPopup();
                ObjTableExitPopup.PopupCommand += async (obj) => { await All_PopupCommand(obj); };

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("RemmyGameTable - AddPopups() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Central dispatcher for popup and table commands. Element 0 selects the case, and later
        /// elements are case-specific arguments read by fixed index. A null or empty array, or an
        /// array shorter than a case indexes, throws. The outer catch then logs it, and the
        /// popup-flag reset at the end is skipped.
        /// </summary>
        private async Task All_PopupCommand(string[] objCommandParameter)
        {
            try
            {
                // Nothing in the switch sets this to false, so every command that reaches the end
                // without throwing clears both popup flags.
                var action = true;
                switch (objCommandParameter[0])
                {

                    // Chat
                    case "CLOSECHAT":
                        ObjChatBox.ClosePopup();
                        break;


                    // The chat box is closed first. The text is forwarded only when an element 1
                    // exists, because SendChatToServer reads cmdArray[1].
                    case "CHAT":
                        ObjChatBox.ClosePopup();
                        if (objCommandParameter.Length > 1)
                        {
                            SendChatToServer(objCommandParameter);
                        }
                        break;

                    // Sitting is allowed only when MySeatNo is 0. The checks run in order and stop
                    // at the first failure: CanJoinTable must return exactly "Success", the user
                    // must not already be at this table, and the currency rule must pass.
                    case "SIT":
                        if (ModCommon.MySeatNo == 0)
                        {
                            ModCommon.Give_Feed_Back("TableOptionvh");
                            var ResultMsg = ModCommon.CanJoinTable(ErrorMessageType.Table);
                            if (ResultMsg != "Success")
                            {
                                CustomToast.CustomeTableAlert(ResultMsg, -160);
                            }
                            else if (ModCommon.IsAlreadyInSameTable(ObjGameTablesViewModel.tableid))
                            {
                                CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgTableAlreadyJoined"), -160);
                            }
                            else if (!ModCommon.IsCanJoinDifferentCurrency(ObjGameTablesViewModel.tableid))
                            {
                                CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgJoinSameCurrencyWithDiffGameType"), -160);
                            }
                            else
                            {
                                // Hides the seat picker before the seat selection is queued, so it
                                // cannot be tapped again while selection runs.
                                ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                                // The loop is queued onto the main thread and runs after this
                                // dispatcher has returned. It calls the reserve handler once per
                                // element equal to "0", passing that element's index. Example:
                                // {"SIT","0","5","0"} makes two calls, with 1 and 3. Element 0 is
                                // "SIT", so index 0 is never passed.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    for (int i = 0; i < objCommandParameter.Length; i++)
                                    {
                                        if (objCommandParameter[i] == "0")
                                        {
                                            await OnSetPlayerSeatControlActionOnReserve(i);
                                        }
                                    }

                                });
                            }
                        }
                        else
                        {
                            CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgOccuipiedByPlayer"), -160);
                        }

                        break;
                    // Element 1 is compared with MyUsername to choose between the own-profile and
                    // other-profile popups. Element 5 is also read, so the array needs at least
                    // six elements even though the guard checks only for more than one.
                    case "ProfileDetails":
                        if (objCommandParameter.Length > 1)
                        {
                            if (objCommandParameter[1] == ModCommon.MyUsername)
                                await ObjShowOwnProfileData.ShowPopup(objCommandParameter[1], objCommandParameter[5], ObjGameTablesViewModel.RummyImagesPath);
                            else
                                await ObjShowOtherProfileData.ShowProfilePopup(objCommandParameter[1], objCommandParameter[5]);
                        }
                        break;
                    // Opens the watcher list through its own tap command. It takes no arguments.
                    case "Wattchers":
                        ObjplayerWattchers.ExecuteItemTapCommand();
                        break;
                    // The optional sub-command in element 1 runs first. After that, every path
                    // through this case refreshes the settings popup from elements 2 to 7 and
                    // opens it, including "SPEEDOPTION", which does nothing else.
                    case "TableSetting":
                        ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                        if (objCommandParameter.Length > 1)
                        {
                            {
                                switch (objCommandParameter[1])
                                {

                                    case "SIT_OUT":
                                        ObjGameTablesViewModel.SendingSITOUT();
                                        break;

                                    case "SITIN":
                                        ObjGameTablesViewModel.SendingSITIN();
                                        break;

                                    case "STANDUP":

                                        // Standing up is refused while the user sits at more than
                                        // one table. The count fills the message placeholder, so
                                        // with MyGameTableCount at 2 the toast shows 2.
                                        if (ModCommon.MyGameTableCount > 1)
                                        {
                                            CustomToast.CustomeTableAlert(string.Format(App.translateExtension.TranslateTextValue("TMsgCantStandUpTwoTables"), ModCommon.MyGameTableCount));
                                        }
                                        else
                                        {
                                            // Yes is the default button, and only a Yes answer
                                            // sends the stand-up. A null objBaseGameTable skips
                                            // the send without an error.
                                            var result = await CustomMessageBox.Show(App.translateExtension.TranslateTextValue("TMsgConfirmation"), App.translateExtension.TranslateTextValue("TMsgConfirmationStandUp"), MessageBoxButton.YesNo, MessageBoxIcon.Info, MessageBoxResult.Yes);
                                            if (result == MessageBoxResult.Yes)
                                                objBaseGameTable?.SendStandUp();
                                        }
                                        break;

                                    // Uses the same guard and confirmation as "STANDUP", but asks
                                    // the base table to stand up in the next round instead of
                                    // immediately.
                                    case "STANDUPNXT":

                                        if (ModCommon.MyGameTableCount > 1)
                                        {
                                            CustomToast.CustomeTableAlert(string.Format(App.translateExtension.TranslateTextValue("TMsgCantStandUpTwoTables"), ModCommon.MyGameTableCount));
                                        }
                                        else
                                        {
                                            var result = await CustomMessageBox.Show(App.translateExtension.TranslateTextValue("TMsgConfirmation"), App.translateExtension.TranslateTextValue("TMsgConfirmationStandUp"), MessageBoxButton.YesNo, MessageBoxIcon.Info, MessageBoxResult.Yes);
                                            if (result == MessageBoxResult.Yes)
                                                objBaseGameTable?.SendStandUpinNxtRound();
                                        }
                                        break;
                                    case "SPEEDOPTION":
                                        break;
                                }
                            }

                        }

                        // Boolean options arrive as strings: elements 6 and 5 are true only for
                        // "Y", and element 7 only for "1". An array with fewer than eight elements
                        // throws here, so OpenPopup is never reached.
                        ObjTableSetttings.UpdateTableProperties(objCommandParameter[2], objCommandParameter[6] == "Y", objCommandParameter[5] == "Y", objCommandParameter[4], objCommandParameter[3], objCommandParameter[7] == "1");
                        await ObjTableSetttings.OpenPopup();
                        break;
                    case "TableSettingDrop":
                        ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                        ModCommon.Give_Feed_Back("OnPress");
                        break;
                    // Needs a seated player. Nothing is sent while the socket is disconnected.
                    case "DECLARE_OPENTIP":
                        if (ModCommon.MySeatNo == 0)
                        {
                            CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgYouDoNotJoinTable"), -160);
                        }
                        else
                        {
                            ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                            if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                            {
                                // The comma-separated card list kept by OnSetPlayerActionButtons
                                // is scored by the table design. A SCORE message goes out only for
                                // a non-zero total. DECLARESHOW is then sent in every connected
                                // case.
                                var arr = ObjGameTablesViewModel.PlayerCardNumbers.Split(',');
                                var total = objBaseGameTable.objTableDesign.CalculateCobraHand(arr);
                                if (total != 0)
                                    await ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("{0}~SCORE\t{1}\t{2}\t{3}\n", Enum.GameType.rummy, ModCommon.MySeatNo, ObjGameTablesViewModel.tableid, total));

                                // SCORE carries ObjGameTablesViewModel.tableid, while DECLARESHOW
                                // carries ModCommon.OWNTABLEID. Both messages start with the rummy
                                // game-type prefix and a tilde.
                                await ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("{0}~DECLARESHOW\t{1}\t{2}\t{3}\t{4}\n", Enum.GameType.rummy, ModCommon.OWNTABLEID, ModCommon.MySeatNo, ObjGameTablesViewModel.PlayerCardNumbers, ModCommon.SHOW));//Declare
                            }
                        }
                        break;

                    case "HIDEDECLAREOPENTIP":
                        // The declare panel is hidden only when the view model reports it as
                        // visible. Otherwise the command is a no-op.
                        if (ObjGameTablesViewModel.IsVisibleShowDeclarePanel)
                        {
                            ObjPlayerDeclarePopup.HideDeclarePanel();
                        }
                        break;
                    case "REENTRYPOPUP":
                        ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                        // Only an unseated user, MySeatNo 0, gets re-entry handling. For any other
                        // seat number a table alert is shown instead.
                        if (ModCommon.MySeatNo == 0)
                        {
                            // Two states re-enter at once: a player view that is not leaving, or
                            // an observer view that is leaving and still shows the seat-control
                            // icon. Both are reset to a plain player view before Re_EntrybtnGame.
                            // Any other unseated state opens the re-entry panel, unless it is
                            // already showing.
                            if ((ObjGameTablesViewModel.IsPlayerView && !ObjGameTablesViewModel.IsObserveLeavingTable) || (!ObjGameTablesViewModel.IsPlayerView && ObjGameTablesViewModel.IsObserveLeavingTable && ObjGameTablesViewModel.IsVisiblePlayerSeatControlIcon))
                            {
                                ObjGameTablesViewModel.IsPlayerView = true;
                                ObjGameTablesViewModel.IsVisiblePlayerSeatControlIcon = false;
                                ObjGameTablesViewModel.IsObserveLeavingTable = false;
                                ObjGameTablesViewModel.IsVisibleObserverLeavingMessage = false;
                                ObjGameTablesViewModel.ObserveLeavingMessage = "";
                                objBaseGameTable?.Re_EntrybtnGame();
                            }
                            else
                            {
                                if (ObjReEntryPopup.IsPanelVisible == false)
                                    ObjReEntryPopup.ShowReenntryPanel();
                            }

                        }
                        else
                            CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgYouDoNotJoinTable"), -160);
                        break;
                    case "REENTRY":
                        // The view state is reset only for an unseated user. Re_EntrybtnGame is
                        // called in both cases when the base table exists.
                        if (ModCommon.MySeatNo == 0)
                        {
                            ObjGameTablesViewModel.IsPlayerView = true;
                            ObjGameTablesViewModel.IsVisiblePlayerSeatControlIcon = false;
                            ObjGameTablesViewModel.IsObserveLeavingTable = false;
                            ObjGameTablesViewModel.IsVisibleObserverLeavingMessage = false;
                            ObjGameTablesViewModel.ObserveLeavingMessage = "";
                        }
                        objBaseGameTable?.Re_EntrybtnGame();
                        break;
                    case "CLOSEREENTRYPOPUP":
                        ObjReEntryPopup.HideReentryPanel();
                        break;
                    // Sends the join request only when MySeatNo is 0. Any other seat number gets a
                    // table alert instead.
                    case "IAM_IN":
                        ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                        if (ModCommon.MySeatNo == 0)
                        {
                            ObjGameTablesViewModel.SendingIAMIN();
                        }
                        else
                            CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgYouDoNotJoinTable"), -160);

                        break;
                    case "OPERATOR":
                        // Opens the operator page as a web view, using the URL held in ModCommon.
                        await App.ShowPage(new WebPage(ModCommon.OperatorUrl), true);
                        break;
                    case "TABLEEXIT":
                        await ObjTableExitPopup.ShowPopup();
                        break;
                    case "TABLEEXITYES":
                        // A seated player whose game is running, who is in player view and is not
                        // leaving, is sent to re-entry instead of leaving. Every other case,
                        // seated or not, navigates to the tournament lobby on a match table and to
                        // the game lobby otherwise.
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            if (ObjGameTablesViewModel.IsTableGameStarted && ObjGameTablesViewModel.IsPlayerView && !ObjGameTablesViewModel.IsObserveLeavingTable)
                            {
                                ObjTableExitPopup.HidePopup();
                                objBaseGameTable.Re_EntrybtnGame();
                            }
                            else
                            {
                                if (ModCommon.IsMatchTable)
                                {
                                    await App.ShowPage(new Lobby.NewTourneyLobby(), true);
                                }
                                else
                                {
                                    await App.ShowPage(new Lobby.NewGameLobby(), true);

                                }
                            }
                        }
                        else
                        {
                            if (ModCommon.IsMatchTable)
                            {
                                await App.ShowPage(new Lobby.NewTourneyLobby(), true);
                            }
                            else
                            {
                                await App.ShowPage(new Lobby.NewGameLobby(), true);

                            }
                        }
                        break;
                    case "TABLEEXITNO":
                        ObjTableExitPopup.HidePopup();
                        break;
                    case "REEXIT":
                        // The game lobby is shown before the close-table request, and only a
                        // seated player sends that request. Unlike "TABLEEXITYES", this case goes
                        // to the game lobby even on a match table.
                        await App.ShowPage(new Lobby.NewGameLobby(), true);
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            objBaseGameTable.Close_Table_Request();
                        }
                        break;
                    case "CLOSEWINNERPANEL":
                        // Hides the action panel before the winner panel so no action controls
                        // stay visible behind it.
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        ObjCobraFinalWinnerPanel.HideWinnerPanel();
                        break;
                    case "KICK":
                        // Sends element 1 as the kick target. The send is not awaited, so the
                        // dispatcher continues at once.
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync(($"KICK\t{objCommandParameter[1]}\n"));
                        break;
                    case "CREDIT":
                        // The format reuses arguments 0 and 2. With email E, element 2 equal to 50
                        // and table id 7, the message is "RELOADCREDIT\tE\t50\t7\tBACK\tE\t7\n".
                        // The table id comes from objTable, not from the view model. A CREDITINFO
                        // request then goes to the database socket.
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync((string.Format("RELOADCREDIT\t{0}\t{1}\t{2}\tBACK\t{0}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[2], this.objTable.tableid)));
                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync($"CREDITINFO!");
                        break;
                    case "EMOJI":
                        // When emoticons are disabled in settings, nothing is sent and a fixed
                        // English toast is shown.
                        if (!SettingsImplementationChanges.DisableEmoticons)
                        {
                            // Element 3 equal to "ISOWNEMOJI" sends at once, without the rate
                            // limit. Every other emoji needs IsEmojiTimerEnds to be true.
                            if (objCommandParameter[3] == "ISOWNEMOJI")
                            {
                                if (this.ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                                {
                                    this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"EMOJI\t{App.objMainUserViewModel.UserEmail}\t{objCommandParameter[1]}\t{objCommandParameter[2]}\n");
                                }
                            }
                            else
                            {
                                if (this.ObjGameTablesViewModel.IsEmojiTimerEnds)
                                {
                                    if (this.ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                                    {
                                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"EMOJI\t{App.objMainUserViewModel.UserEmail}\t{objCommandParameter[1]}\t{objCommandParameter[2]}\n");
                                    }
                                    // The timer restarts even when the socket is disconnected and
                                    // nothing was sent, so the wait applies to the attempt and not
                                    // only to a delivered emoji.
                                    this.ObjGameTablesViewModel.StartEmojiTimer();
                                }
                                else
                                {
                                    CustomToast.CustomeTableAlert("Please wait...!\nEmoji can not send so frequently", -160);
                                }

                            }
                        }
                        else
                        {
                            CustomToast.CustomeTableAlert("Emoticons Disable.", -160);
                        }

                        break;
                    case "SEATONTABLE":
                        // The inner catch keeps a short array or a failing send from reaching the
                        // outer catch. IsBack is therefore cleared on success and on failure, and
                        // the popup flags are still reset.
                        try
                        {

                            // LOGIN carries nine tab-separated fields in this order: email,
                            // element 3, game id, table id, element 2, money type, minimum stake,
                            // maximum stake and Min_Limit.
                            this.ObjGameTablesViewModel.CobraSocketManager.SendAsync((string.Format("LOGIN\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n",
                                                    App.objMainUserViewModel.UserEmail,
                                                    objCommandParameter[3],
                                                    this.ObjGameTablesViewModel.GameID,
                                                    this.ObjGameTablesViewModel.tableid,
                                                    objCommandParameter[2],
                                                    this.ObjGameTablesViewModel.MoneyType,
                                                    this.ObjGameTablesViewModel.MinStake,
                                                    this.ObjGameTablesViewModel.MaxStake,
                                                    this.ObjGameTablesViewModel.Min_Limit)));
                            LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync($"CREDITINFO\n");
                            IsBack = false;
                        }
                        catch (Exception e)
                        {
                            IsBack = false;
                            ModCommon.TraceLog($"ERROR CMD SEATONTABLE : {e.Message} STACK STRACE : {e.StackTrace} ");
                        }

                        break;
                    // "EXITTABLE", "CLOSETABLE" and "REJOINNO" all run the same exit with true.
                    case "EXITTABLE":
                        this.OnExitTable(true);
                        break;
                    case "CLOSETABLE":
                        this.OnExitTable(true);
                        break;
                    case "REJOINNO":
                        this.OnExitTable(true);
                        break;
                    case "CONFORMDECLARE":
                        // Passing an empty string hides the action buttons and clears the stored
                        // card list before DECLARE is sent with the seat number.
                        this.OnSetPlayerActionButtons("");
                        this.ObjPlayerDeclarePopup.HideDeclarePanel();
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"DECLARE\t{this.ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "CONFORMREENTRY":
                        this.ObjReEntryPopup.HideReentryPanel();
                        // Accepting sends the seat number. Rejecting in the next case sends a bare
                        // REJECT.
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"ACCEPT\t{this.ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "CANCLEREENTRY":
                        this.ObjReEntryPopup.HideReentryPanel();
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"REJECT\n");
                        break;
                    // Follows the same pattern for a new player: accept carries the seat number,
                    // reject does not.
                    case "NEWPLAYERACCEPT":
                        this.ObjReEntryPopup.HideReentryPanel();
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"NEWPLAYERACCEPT\t{this.ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "NEWPLAYERREJECT":
                        this.ObjReEntryPopup.HideReentryPanel();
                        this.ObjGameTablesViewModel.CobraSocketManager.SendAsync($"NEWPLAYERREJECT\n");
                        break;
                    // Unmatched commands do nothing except the popup-flag reset that follows.
                    default:
                        action = true;
                        break;
                }
                if (action)
                {
                    ObjGameTablesViewModel.TableGameSettingsPopup = false;
                    ObjGameTablesViewModel.TableGameExitPopup = false;
                }
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error RemmyGameTable : PopupCommand " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the chat permission rules and sends the text in cmdArray[1] as
        /// "CHAT\t&lt;text&gt;\t&lt;seat&gt;\n". For example, {"CHAT","hi"} from seat 3 sends
        /// "CHAT\thi\t3\n". Nothing is sent while the socket is disconnected.
        /// </summary>
        public void SendChatToServer(string[] cmdArray)
        {
            try
            {
                var isAllow = true;
                // These first checks do not stop the seat checks below. A banned user who is
                // seated at a table with BlockTableChat set to "Y" sees two toasts, and a
                // "CLOSECHAT" array still runs the seat checks.
                if (cmdArray[0] == "CLOSECHAT")
                    isAllow = false;
                else if (ModCommon.IsChatBan)
                {
                    CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgChatBlocked"), -150);
                    isAllow = false;
                }

                // A seated user is blocked only by BlockTableChat equal to "Y". A watcher is
                // blocked only by AllowWatcherChat equal to "N", so any other value, including
                // empty, lets watchers chat.
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    if (ModCommon.BlockTableChat == "Y")
                    {
                        CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgChatBlocked"), -160);
                        isAllow = false;
                    }
                }
                else
                {
                    if (ModCommon.AllowWatcherChat == "N")
                    {
                        CustomToast.CustomeTableAlert(App.translateExtension.TranslateTextValue("TMsgObserverNotAllowTochat"), -160);
                        isAllow = false;
                    }
                }

                if (isAllow)
                {
                    if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                    {
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("CHAT\t{0}\t{1}\n", cmdArray[1], ObjGameTablesViewModel.MySeatNo));
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendChatToServer " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the page in a fixed order: inflate the layout, run the async initialization, then
        /// bind GameViewHolder to the view model. The move handler is removed before it is added so
        /// that a repeated call does not attach it twice. A notification box is then added. If
        /// auto-sit is available, the user is unseated and MyLastSeat is above 0, a rejoin prompt
        /// appears. Yes hides the seat controls and reserves a seat. No clears MyLastSeat so the
        /// prompt is not offered again. Any failure is logged.
        /// </summary>
        private async Task InitializeComponent()
        {
            try
            {
                InflateLayout();
                await InitializeComponentAsync();
                GameViewHolder.BindingContext = ObjGameTablesViewModel;

                ModCommon.IsBackPressedFromAllPages = false;
                ObjGameTablesViewModel.UpdateGameTableMove -= ObjGameTablesViewModel_UpdateGameTableMove;
                ObjGameTablesViewModel.UpdateGameTableMove += ObjGameTablesViewModel_UpdateGameTableMove;

                OBJTableNotificationBox = new CSTTableNotificationBox();
                Grd_TableNotificationMessage.Children.Add(OBJTableNotificationBox);

                if (ModCommon.AutoSitAvailable && ModCommon.MySeatNo <= 0 && ModCommon.MyLastSeat > 0)
                {
                    var result = await CustomMessageBox.Show(App.translateExtension.TranslateTextValue("TMsgConfirmation"), App.translateExtension.TranslateTextValue("TMsgconfirmationRejoin"), MessageBoxButton.YesNo, MessageBoxIcon.Info, MessageBoxResult.Yes);

                    if (result == MessageBoxResult.Yes)
                    {
                        ObjGameTablesViewModel.IsOpenPlayerSeatControlVisible = false;
                        ObjGameTablesViewModel.IsSeatControlVisibleWithContainer = false;
                        await OnSetPlayerSeatControlActionOnReserve(0);
                    }
                    else
                        ModCommon.MyLastSeat = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTable - InitializeComponent - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Subscribed in InitializeComponent. It completes at once and does nothing with the move
        /// details. The catch logs the joined command details if the await ever throws.
        /// </summary>
        private async Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
        {
            try
            {
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  No Action buttons " + string.Join(",", e.objCommandDetails) + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// The body is empty, so calling it has no effect on this table.
        /// </summary>
        public void IsShowTournamentWatcher(bool IsWatcher)
        {
        }
        /// <summary>
        /// The body is empty, so callers get no size change here.
        /// </summary>
        public void SetDefaultSponserSize(bool Exists)
        {
        }
        /// <summary>
        /// The visibility change goes through a named one-step animation whose callback sets
        /// IsVisible whatever the progress value is. Showing is skipped when the view is already
        /// visible, while hiding always runs. The method always returns a completed task, and
        /// errors are only logged.
        /// </summary>
        public Task ShowNoInternetView(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    if (!NoInterNetConnectionView.IsVisible)
                    {
                        NoInterNetConnectionView.Animate("SHOWNoInterNetConnectionView", new Xamarin.Forms.Animation(v => NoInterNetConnectionView.IsVisible = true, 0, 1), 1, 1);
                    }
                }
                else
                {
                    NoInterNetConnectionView.Animate("HIDENoInterNetConnectionView", new Xamarin.Forms.Animation(v => NoInterNetConnectionView.IsVisible = false, 0, 1), 1, 1);
                }
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error ShowNoInternetView" + ex.Message.ToString() + ex.StackTrace);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Links seat controls Player1 to Player10 to the base table and subscribes view-model
        /// actions to the handlers in this class. It uses += with no matching -=, so each call adds
        /// another set of handlers.
        /// </summary>
        public void PlayersServerActions()
        {
            try
            {
                Player1.SetBaseTableEvent(objBaseGameTable);
                Player2.SetBaseTableEvent(objBaseGameTable);
                Player3.SetBaseTableEvent(objBaseGameTable);
                Player4.SetBaseTableEvent(objBaseGameTable);
                Player5.SetBaseTableEvent(objBaseGameTable);
                Player6.SetBaseTableEvent(objBaseGameTable);
                Player7.SetBaseTableEvent(objBaseGameTable);
                Player8.SetBaseTableEvent(objBaseGameTable);
                Player9.SetBaseTableEvent(objBaseGameTable);
                Player10.SetBaseTableEvent(objBaseGameTable);

                ObjGameTablesViewModel.ReserveAction += (obj, obj2) => { OnReserveAction(obj, obj2); };
                ObjGameTablesViewModel.OpenPlayerSeatControlAction += () => { OnOpenPlayerSeatControlAction(); };
                ObjGameTablesViewModel.MarkReserveAction += (obj) => { OnMarkReserveAction(obj); };
                ObjGameTablesViewModel.SetReserveUnReserveAction += (obj, obj2) => { OnSetReserveUnReserveAction(obj, obj2); };
                ObjGameTablesViewModel.SetPlayerCardsAnimationAction += (obj) => { OnSetPlayerCardsAnimationAction(obj); };
                // The seat-control action is queued on the main thread and has its own try/catch.
                // An exception inside the queued lambda would not reach the outer catch, which has
                // already finished by the time the lambda runs.
                ObjGameTablesViewModel.SetPlayerSeatControlAction += () =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await RummyOnSetPlayerSeatControlAction();
                        }
                        catch (Exception ex)
                        {

                            ModCommon.TraceLog("Error GameTableLayer -  SetPlayerSeatControlAction[INNER] " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });

                };
                ObjGameTablesViewModel.SetClearTableAction += () => { OnSetClearTableAction(); };
                ObjGameTablesViewModel.SetClearTableActionWithAnimation += () => { OnSetClearTableActionWithAnimation(); };
                ObjGameTablesViewModel.SetAllPlayerAction += (obj, obj2) => { OnSetAllPlayerAction(obj, obj2); };
                ObjGameTablesViewModel.SetPlayerActionButtons += (obj) => { OnSetPlayerActionButtons(obj); };
                ObjGameTablesViewModel.SetDrawOpenDeckCards += async (obj1) => { await DrawOpenDeckCards(obj1); };

                // Seat and dealer positions are looked up from Maxplayers. The dealer coordinates
                // are fetched twice, so TempPlayerDealerCoordinate gets its own result instead of
                // sharing PlayerDealerCoordinate. A non-numeric Maxplayers throws and leaves all
                // three unset, but the subscriptions above remain in place.
                PlayerDealerCoordinate = AnimationCLS.GetPlayerRUMMYDealerCordinates(Convert.ToInt32(ObjGameTablesViewModel.Maxplayers));
                TempPlayerDealerCoordinate = AnimationCLS.GetPlayerRUMMYDealerCordinates(Convert.ToInt32(ObjGameTablesViewModel.Maxplayers));
                PlayerSeatCoordinate = AnimationCLS.GetPlayerControlRUMMYCordinateNew(Convert.ToInt32(ObjGameTablesViewModel.Maxplayers));
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error GameTableNew -  PlayersServerActions " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        /// <summary>
        /// Marks a seat as selected on the base table. Nothing happens when objBaseGameTable is
        /// null.
        /// </summary>
        private async Task OnSetPlayerSeatControlActionOnReserve(int SeatNo)
        {
            try
            {
                if (objBaseGameTable != null)
                    objBaseGameTable.SeatSelected(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSetPlayerSeatControlActionOnReserve " + ex.Message.ToString());
            }

        }



        /// <summary>
        /// Runs as async void after a 1000 delay, so callers do not wait for it and its errors
        /// surface only in the log. It sends a pending tournament-close alert, sets the seated
        /// player's turn timer, hides the discard row, then applies the table speed.
        /// </summary>
        private async void OnSetAllPlayerAction(string obj, string[] obj2)
        {
            try
            {

                await Task.Delay(1000);
                // Runs only when the last declared seat is this player's seat and the socket has
                // reconnected. Both values are cleared afterward, so the alert goes out at most
                // once per reconnect.
                if ((ObjGameTablesViewModel.DeclaredSeat == ModCommon.MySeatNo && ObjGameTablesViewModel.CobraSocketManager.IsReconnected))
                {
                    // With an optional-show action pending, the close alert is sent without
                    // asking. Otherwise the player confirms first, and only a Yes answer sends it.
                    if (obj.StartsWith("OPTIONALSHOW") || obj.StartsWith("OPTIONALMINIMUMSHOW") || obj.StartsWith("OPTIONALMIDDLESHOW") || obj.StartsWith("OPTIONALMAXIMUMSHOW"))
                    {
                        await ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("CHAT\t{0}\t{1}\t{2}\n", ModCommon.TournamentCloseAlert, ModCommon.MySeatNo, ObjGameTablesViewModel.tableid));
                    }
                    else
                    {
                        var objResult = await CustomMessageBox.Show(App.translateExtension.TranslateTextValue("Btn_tournament_TA_ClosedTable"), App.translateExtension.TranslateTextValue("Btn_tournament_TA_ClosedTableYes"), App.translateExtension.TranslateTextValue("Btn_tournament_TA_ClosedTableNo"), MessageBoxIcon.Info, MessageBoxResult.Yes);
                        if (objResult == MessageBoxResult.Yes)
                            await ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("CHAT\t{0}\t{1}\t{2}\n", ModCommon.TournamentCloseAlert, ModCommon.MySeatNo, ObjGameTablesViewModel.tableid));
                    }

                    ObjGameTablesViewModel.DeclaredSeat = 0;
                    ObjGameTablesViewModel.CobraSocketManager.IsReconnected = false;
                }

                // Trace of the three timer blocks. A real speed while WaitingState is 0 takes
                // GetMilliSeconds(speed). Speed "NONE" or empty while WaitingState is 0 first
                // takes GetMilliSeconds of that value, then the third block overwrites it with
                // 20000. An empty speed while waiting takes only 20000. A real speed while waiting
                // leaves the timers unchanged.
                if (!string.IsNullOrEmpty(ObjGameTablesViewModel.TableSpeed) && ObjGameTablesViewModel.TableSpeed != "NONE" && ObjGameTablesViewModel.WaitingState == 0)
                {
                    // A Top header status writes Tim2 and a Bottom status writes Tim1. Other
                    // statuses, and unseated users, leave both timers unchanged.
                    var Timerm = ModCommon.GetMilliSeconds(ObjGameTablesViewModel.TableSpeed);
                    if (ObjGameTablesViewModel.MySeatNo > 0)
                    {
                        switch (ObjGameTablesViewModel.PlayerStatus)
                        {
                            case Enum.eHeaderStatus.Top:
                                ObjGameTablesViewModel.Tim2 = Timerm;
                                break;
                            case Enum.eHeaderStatus.Bottom:
                                ObjGameTablesViewModel.Tim1 = Timerm;
                                break;
                        }
                    }
                }
                else if (ObjGameTablesViewModel.WaitingState == 0)
                {
                    // Reached only when the speed is empty or "NONE". The value assigned here is
                    // always replaced by the 20000 fallback below.
                    var Timerm = ModCommon.GetMilliSeconds(ObjGameTablesViewModel.TableSpeed);
                    if (ObjGameTablesViewModel.MySeatNo > 0)
                    {
                        switch (ObjGameTablesViewModel.PlayerStatus)
                        {
                            case Enum.eHeaderStatus.Top:
                                ObjGameTablesViewModel.Tim2 = Timerm;
                                break;
                            case Enum.eHeaderStatus.Bottom:
                                ObjGameTablesViewModel.Tim1 = Timerm;
                                break;
                        }
                    }
                }
                // A missing or "NONE" speed falls back to a fixed 20000 in the same timer fields
                // that otherwise take GetMilliSeconds's result.
                if (string.IsNullOrEmpty(ObjGameTablesViewModel.TableSpeed) || ObjGameTablesViewModel.TableSpeed == "NONE")
                {
                    var Timerm = 20000;
                    if (ObjGameTablesViewModel.MySeatNo > 0)
                    {
                        switch (ObjGameTablesViewModel.PlayerStatus)
                        {
                            case Enum.eHeaderStatus.Top:
                                ObjGameTablesViewModel.Tim2 = Timerm;
                                break;
                            case Enum.eHeaderStatus.Bottom:
                                ObjGameTablesViewModel.Tim1 = Timerm;
                                break;
                        }

                    }

                }
                // Hides all seven discard slots and clears their card models, so the pile starts
                // empty for the new turn state.
                ObjGameTablesViewModel.IsStackDiscardedCardsVisible = false;
                ObjGameTablesViewModel.DiscardedCard1Visible = false;
                ObjGameTablesViewModel.DiscardedCard2Visible = false;
                ObjGameTablesViewModel.DiscardedCard3Visible = false;
                ObjGameTablesViewModel.DiscardedCard4Visible = false;
                ObjGameTablesViewModel.DiscardedCard5Visible = false;
                ObjGameTablesViewModel.DiscardedCard6Visible = false;
                ObjGameTablesViewModel.DiscardedCard7Visible = false;
                ObjGameTablesViewModel.DiscardedCardModel1 = null;
                ObjGameTablesViewModel.DiscardedCardModel2 = null;
                ObjGameTablesViewModel.DiscardedCardModel3 = null;
                ObjGameTablesViewModel.DiscardedCardModel4 = null;
                ObjGameTablesViewModel.DiscardedCardModel5 = null;
                ObjGameTablesViewModel.DiscardedCardModel6 = null;
                ObjGameTablesViewModel.DiscardedCardModel7 = null;

                // Passes the raw speed on, including empty or "NONE". A null base table skips this
                // step.
                objBaseGameTable?.TableAsPerSpeed(ObjGameTablesViewModel.TableSpeed);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  SetAllPlayerAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Turns an action string into button state. OnSetActionButtons runs first for every value,
        /// including empty. A blank string, or one that arrives after memory release, hides the
        /// buttons and clears the stored card list. ActionButtons is not reset on that path, so the
        /// clear-table handlers empty it themselves.
        /// </summary>
        private async void OnSetPlayerActionButtons(string obj)
        {
            try
            {
                OnSetActionButtons(obj);
                if (!string.IsNullOrWhiteSpace(obj) && !IsReleaseMemory)
                {
                    ObjGameTablesViewModel.IsPlayerActionButtonsVisible = true;
                    ObjGameTablesViewModel.ActionButtons = obj;
                    ObjGameTablesViewModel.PlayeActionButtons = obj;

                    // Any of the four optional-show prefixes is reduced to "OPTIONALSHOW". The
                    // card list after the prefix is stored for declaring and scoring. Example:
                    // "OPTIONALMIDDLESHOW: A,B" leaves ActionButtons "OPTIONALSHOW" and
                    // PlayerCardNumbers "A,B".
                    if (obj.StartsWith("OPTIONALSHOW") || obj.StartsWith("OPTIONALMINIMUMSHOW") || obj.StartsWith("OPTIONALMIDDLESHOW") || obj.StartsWith("OPTIONALMAXIMUMSHOW"))
                    {
                        ObjGameTablesViewModel.IsVisibleAutoDeclareButton = true;

                        ObjGameTablesViewModel.ActionButtons = "OPTIONALSHOW";
                        ObjGameTablesViewModel.PlayeActionButtons = "OPTIONALSHOW";

                        ObjGameTablesViewModel.PlayerCardNumbers = obj.Replace("OPTIONALSHOW:", "").Replace("OPTIONALMINIMUMSHOW:", "").Replace("OPTIONALMIDDLESHOW:", "").Replace("OPTIONALMAXIMUMSHOW:", "").Trim();
                        // ActionButtons was set to "OPTIONALSHOW" just above, so this branch
                        // depends only on WildPickUpEnabled being "Y", a non-blank WildCardNo and
                        // AutoDeclareValidation.
                        if (ModCommon.WildPickUpEnabled == "Y" && !string.IsNullOrWhiteSpace(ObjGameTablesViewModel.WildCardNo) && (ObjGameTablesViewModel.ActionButtons == "OPTIONALSHOW" || ObjGameTablesViewModel.ActionButtons == "OPTIONALMINIMUMSHOW" || ObjGameTablesViewModel.ActionButtons == "OPTIONALMIDDLESHOW" || ObjGameTablesViewModel.ActionButtons == "OPTIONALMAXIMUMSHOW"))
                        {
                            if (ObjGameTablesViewModel.AutoDeclareValidation)
                            {
                                ObjGameTablesViewModel.IsPlayerActionButtonsVisible = false;
                                ObjGameTablesViewModel.IsVisibleAutoDeclareButton = false;
                                ObjGameTablesViewModel.ActionButtons = "";
                                ObjGameTablesViewModel.PlayeActionButtons = "";

                                string[] arrayRad = new string[] { "AUTODECLAREPOPUP", ObjGameTablesViewModel.PlayerCardNumbers };
                                // Hides the buttons and sends the stored cards through the
                                // dispatcher as an auto-declare command. The returned task is not
                                // awaited, and the dispatcher logs its own errors.
                                All_PopupCommand(arrayRad);
                            }
                        }

                    }
                    else
                    {
                        // ShowActionButtons is 1 for closed deck, 2 for discard and 3 for drops.
                        // Action strings outside these cases leave it unchanged.
                        switch (ObjGameTablesViewModel.ActionButtons)
                        {
                            case "CLOSEDDECK":
                                ObjGameTablesViewModel.ShowActionButtons = 1;
                                if (ObjGameTablesViewModel.IsClosedDeckVisible)
                                {
                                    ObjGameTablesViewModel.IsDiscardButtonVisible = false;
                                }
                                break;
                            case "DISCARDDECK":
                                ObjGameTablesViewModel.ShowActionButtons = 2;
                                ObjGameTablesViewModel.IsDiscardButtonVisible = true;
                                // When the closed deck is visible, a discard prompt is lowered
                                // back to closed-deck mode and the discard button is hidden.
                                if (ObjGameTablesViewModel.IsClosedDeckVisible)
                                {
                                    ObjGameTablesViewModel.ShowActionButtons = 1;
                                    ObjGameTablesViewModel.IsDiscardButtonVisible = false;
                                }
                                break;

                            case "DROPS":
                                ObjGameTablesViewModel.ShowActionButtons = 3;
                                // Only a hand of exactly 14 cards hides the closed deck and the
                                // discard stack when drops are offered. A null or differently
                                // sized hand leaves both visible.
                                if (ObjGameTablesViewModel.CardItems != null && ObjGameTablesViewModel.CardItems.Count == 14)
                                {
                                    ObjGameTablesViewModel.IsClosedDeckVisible = false;
                                    ObjGameTablesViewModel.IsStackDiscardedCardsVisible = false;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    if (ObjGameTablesViewModel.IsPlayerActionButtonsVisible)
                        ObjGameTablesViewModel.IsPlayerActionButtonsVisible = false;
                    ObjGameTablesViewModel.PlayerCardNumbers = "";
                    ObjGameTablesViewModel.IsVisibleAutoDeclareButton = false;
                }
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error GameTable - No Action buttons " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Resets the table for an animated clear. It sets IsClearTableWithAnimation first, and
        /// OnSetClearTableAction returns early while that flag is true. In this class the flag goes
        /// back to false only when this method throws. Compared with the plain clear, it also stops
        /// ConformStartGameTimer and resets its counter.
        /// </summary>
        private void OnSetClearTableActionWithAnimation()
        {
            try
            {
                if (IsReleaseMemory) return;
                ObjGameTablesViewModel.IsClearTableWithAnimation = true;
                if (OBJTableNotificationBox != null)
                {
                    OBJTableNotificationBox.TableNotificationMessage = string.Empty;
                }

                if (ObjPlayerDeclarePopup != null)
                {
                    ObjPlayerDeclarePopup.HideDeclarePanel();
                }
                if (ObjCobraFinalWinnerPanel != null)
                {
                    ObjCobraFinalWinnerPanel.HideWinnerPanel();
                }

                // Every panel and popup is hidden before the card state is cleared, so none of
                // them shows the cards being removed.
                ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                if (ObjReEntryPopup != null)
                    ObjReEntryPopup.HideReentryPanel();

                ObjGameTablesViewModel.PlayeActionButtons = "";
                ObjGameTablesViewModel.ActionButtons = "";
                // Passing an empty string runs the hidden-button path, which also clears the
                // stored card list and the auto-declare button.
                OnSetPlayerActionButtons("");
                // Seat 0 with "HIDECARDS" asks the base table to hide the dealt cards on the seat
                // controls.
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new[] { "HIDECARDS" });
                if (ObjGameTablesViewModel.CardItems != null)
                {
                    ObjGameTablesViewModel.CardItems.Clear();
                }
                if (ObjGameTablesViewModel.GroupedCobraCards != null)
                {
                    ObjGameTablesViewModel.GroupedCobraCards.Clear();
                }
                ObjGameTablesViewModel.IsClosedDeckVisible = false;
                ObjGameTablesViewModel.IsStackDiscardedCardsVisible = false;
                ObjGameTablesViewModel.IsCardCollectionVisible = false;
                ObjGameTablesViewModel.IsVisiblePickCardAnimation = false;
                ObjGameTablesViewModel.DiscardedCard1Visible = false;
                ObjGameTablesViewModel.DiscardedCard2Visible = false;
                ObjGameTablesViewModel.DiscardedCard3Visible = false;
                ObjGameTablesViewModel.DiscardedCard4Visible = false;
                ObjGameTablesViewModel.DiscardedCard5Visible = false;
                ObjGameTablesViewModel.DiscardedCard6Visible = false;
                ObjGameTablesViewModel.DiscardedCard7Visible = false;
                ObjGameTablesViewModel.DiscardedCardModel1 = null;
                ObjGameTablesViewModel.DiscardedCardModel2 = null;
                ObjGameTablesViewModel.DiscardedCardModel3 = null;
                ObjGameTablesViewModel.DiscardedCardModel4 = null;
                ObjGameTablesViewModel.DiscardedCardModel5 = null;
                ObjGameTablesViewModel.DiscardedCardModel6 = null;
                ObjGameTablesViewModel.DiscardedCardModel7 = null;
                ObjGameTablesViewModel.IsVisibleTableMessage = false;
                ObjGameTablesViewModel.IsVisibleTableNotificationMessage = false;
                ObjGameTablesViewModel.TableNotificationmessages = "";
                ObjGameTablesViewModel.Tablemessages = "";
                if (ObjPlayerCards != null)
                {
                    // Deselects the player's card strip and blanks all seven card images.
                    ObjPlayerCards.IsSelected = false;
                    ObjPlayerCards.PlayerCard1 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard2 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard3 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard4 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard5 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard6 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard7 = GameTableCard.BLANKIMAGE;
                }
                // Resets the waiting counter and text before stopping the timer, so a later
                // restart starts from zero.
                WattingTimeCounter = 0;
                ObjGameTablesViewModel.TableWattingTimeText = "";
                if (TableWattingPlayersTimer != null)
                {
                    TableWattingPlayersTimer.Stop();
                }

                ConformStartGameTimeCounter = 0;
                if (ConformStartGameTimer != null)
                {
                    ConformStartGameTimer.Stop();
                }


            }
            catch (Exception ex)
            {
                ObjGameTablesViewModel.IsClearTableWithAnimation = false;
                ModCommon.TraceLog("Error GameTable -  OnSetClearTableActionWithAnimation" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same reset as the animated clear, except it leaves ConformStartGameTimer running. It
        /// does nothing while an animated clear is in effect or after memory release.
        /// </summary>
        private void OnSetClearTableAction()
        {
            try
            {
                if (ObjGameTablesViewModel.IsClearTableWithAnimation || IsReleaseMemory) return;
                if (OBJTableNotificationBox != null)
                {
                    OBJTableNotificationBox.TableNotificationMessage = string.Empty;
                }

                ObjGameTablesViewModel.PlayeActionButtons = "";
                ObjGameTablesViewModel.ActionButtons = "";
                // As in the animated clear, the empty string hides the buttons and clears the
                // stored card list before the seat controls hide their cards.
                OnSetPlayerActionButtons("");
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new[] { "HIDECARDS" });
                if (ObjGameTablesViewModel.CardItems != null)
                {
                    ObjGameTablesViewModel.CardItems.Clear();
                }
                if (ObjGameTablesViewModel.GroupedCobraCards != null)
                {
                    ObjGameTablesViewModel.GroupedCobraCards.Clear();
                }

                if ((ObjPlayerDeclarePopup != null))
                {
                    ObjPlayerDeclarePopup.HideDeclarePanel();
                }

                if (ObjReEntryPopup != null)
                    ObjReEntryPopup.HideReentryPanel();

                ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                if (ObjCobraFinalWinnerPanel != null)
                {
                    ObjCobraFinalWinnerPanel.HideWinnerPanel();
                }

                ObjGameTablesViewModel.IsClosedDeckVisible = false;
                ObjGameTablesViewModel.IsStackDiscardedCardsVisible = false;
                ObjGameTablesViewModel.IsCardCollectionVisible = false;
                ObjGameTablesViewModel.IsVisiblePickCardAnimation = false;
                ObjGameTablesViewModel.DiscardedCard1Visible = false;
                ObjGameTablesViewModel.DiscardedCard2Visible = false;
                ObjGameTablesViewModel.DiscardedCard3Visible = false;
                ObjGameTablesViewModel.DiscardedCard4Visible = false;
                ObjGameTablesViewModel.DiscardedCard5Visible = false;
                ObjGameTablesViewModel.DiscardedCard6Visible = false;
                ObjGameTablesViewModel.DiscardedCard7Visible = false;
                ObjGameTablesViewModel.DiscardedCardModel1 = null;
                ObjGameTablesViewModel.DiscardedCardModel2 = null;
                ObjGameTablesViewModel.DiscardedCardModel3 = null;
                ObjGameTablesViewModel.DiscardedCardModel4 = null;
                ObjGameTablesViewModel.DiscardedCardModel5 = null;
                ObjGameTablesViewModel.DiscardedCardModel6 = null;
                ObjGameTablesViewModel.DiscardedCardModel7 = null;
                ObjGameTablesViewModel.IsVisibleTableMessage = false;
                ObjGameTablesViewModel.IsVisibleTableNotificationMessage = false;
                ObjGameTablesViewModel.TableNotificationmessages = "";
                ObjGameTablesViewModel.Tablemessages = "";
                if (ObjPlayerCards != null)
                {
                    ObjPlayerCards.IsSelected = false;
                    ObjPlayerCards.PlayerCard1 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard2 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard3 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard4 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard5 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard6 = GameTableCard.BLANKIMAGE;
                    ObjPlayerCards.PlayerCard7 = GameTableCard.BLANKIMAGE;
                }
                WattingTimeCounter = 0;
                ObjGameTablesViewModel.TableWattingTimeText = "";
                if (TableWattingPlayersTimer != null)
                {
                    TableWattingPlayersTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetClearTableAction" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the base table to clear seat details, using seat 0 for the notification. It passes
        /// "1" when this user is seated and "0" otherwise, and does nothing when objBaseGameTable
        /// is null.
        /// </summary>
        private void OnClearTableAction()
        {
            try
            {

                if (ObjGameTablesViewModel.MySeatNo > 0)
                    objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new[] { "1" });
                else
                    objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new[] { "0" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnClearTableAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the main thread from the SetPlayerSeatControlAction subscription. The base table
        /// joins the seat first, when it exists, and only then does the seat-control update run. A
        /// failure in either step is logged and skips whatever comes after it.
        /// </summary>
        private async Task RummyOnSetPlayerSeatControlAction()
        {
            try
            {
                if (objBaseGameTable != null)
                    await objBaseGameTable.JoinSeat();
                await OnSetPlayerSeatControlAction();

                return;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableLayer -  SetPlayerSeatControlAction " + ex.Message.ToString());
            }
        }
    }
}
