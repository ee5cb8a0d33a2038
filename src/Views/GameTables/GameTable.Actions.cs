/*
 * Player actions for GameTable. The code finds the player model at a seat, sends bet actions to
 * the server, and checks whether a queued pre-play choice can run. It handles swipes and menu
 * commands and leaves the table. Actions go to the server as tab-separated lines through the view
 * model's socket command; the action controls are then hidden through the BaseGameTable relays.
 * Menu commands open popups or pages. The pot and emoji methods are step and finish callbacks that
 * set translation, visibility or chip amounts on ten seat chips, nine side pots and ten emoji
 * images.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.Cashier;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable
    {
        #region Players
        /// <summary>
        /// Maps a seat number to the model of the matching player control.
        /// </summary>
        private PlayerModel GetPlayerComponent(int SeatPosition)
        {
            PlayerModel PlayerModelObj = null;
            try
            {
                // Seats 1 to 10 map to Player1 to Player10; for example, seat 3 returns
                // Player3.OBJPlayerModel. Any other number, such as 0 or 11, returns null.
                switch (SeatPosition)
                {
                    case 1: PlayerModelObj = Player1.OBJPlayerModel; break;
                    case 2: PlayerModelObj = Player2.OBJPlayerModel; break;
                    case 3: PlayerModelObj = Player3.OBJPlayerModel; break;
                    case 4: PlayerModelObj = Player4.OBJPlayerModel; break;
                    case 5: PlayerModelObj = Player5.OBJPlayerModel; break;
                    case 6: PlayerModelObj = Player6.OBJPlayerModel; break;
                    case 7: PlayerModelObj = Player7.OBJPlayerModel; break;
                    case 8: PlayerModelObj = Player8.OBJPlayerModel; break;
                    case 9: PlayerModelObj = Player9.OBJPlayerModel; break;
                    case 10: PlayerModelObj = Player10.OBJPlayerModel; break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // A missing player control makes its case throw. The error is logged and null is
                // returned.
                ModCommon.TraceLog("Error GameTable - GetPlayerComponent " + ex.Message + ex.StackTrace);
            }
            return PlayerModelObj;
        }

        /// <summary>
        /// Broadcasts a command with seat 0 to every control subscribed to the all-players relay.
        /// </summary>
        private void OnSetAllPlayerAction(string Command, string[] CommandDetails)
        {
            try
            {
                // A null details array becomes a one-element array holding the command word. With
                // no relay object nothing is sent.
                objBaseGameTableAllCommandAction?.NotifyPlayerControl(0, Command, CommandDetails ?? new string[] { Command });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetAllPlayerAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// cards[0] is a seat number and cards[1] a card number. The card is shown as the first
        /// card, unhighlighted, only when that seat is the local player's seat.
        /// </summary>
        private void SetTopCard(string[] cards)
        {
            try
            {
                // A short array or non-numeric text throws and is logged. A null ObjPlayerCards
                // skips the update after the seat comparison.
                if (Convert.ToInt32(cards[0]) == objGameTablesViewModel.MySeatNo && ObjPlayerCards != null)
                {
                    ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(cards[1]));
                    ObjPlayerCards.HighLightCard = GameTableCard.DNTHIGHTLIGHT;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - SetTopCard " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Action Buttons
        /// <summary>
        /// Hides all action UI: subscribed controls get HIDECONTROL, the two button panels are
        /// hidden when present, and the bet bar is closed.
        /// </summary>
        private void HideActionControlButtons()
        {
            try
            {
                // The details array holds one empty string, so handlers reading the first detail
                // find a value.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                if (PlayerPREPOSTActionButton != null)
                    PlayerPREPOSTActionButton.IsVisible = false;
                if (PlayerActionButton != null)
                    PlayerActionButton.IsVisible = false;
                ShowHideBetBar(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - HideActionControlButtons " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns a button press into one line sent to the server, or diverts a fold to a
        /// confirmation popup.
        /// </summary>
        private void SendPlayerAction(string ActionType, double ActionValue)
        {
            try
            {
                // With no action name, or no send command on the socket client, nothing is sent
                // and the buttons stay up.
                if (string.IsNullOrEmpty(ActionType) || objGameTablesViewModel.objAsyncSocketClient?.SendCommand == null)
                    return;
                // The name is upper-cased with spaces removed; for example, "Call Any" becomes
                // "CALLANY".
                string Verb = ActionType.ToUpper().Replace(" ", "");
                // A fold while ActionButtons contains "K" opens the fold-check popup instead of
                // sending, unless that popup already shows. The push is not awaited, and the
                // buttons stay visible.
                if (Verb == "FOLD" && ActionButtons.Contains("K") && !ObjFoldCheckPopup.IsShowPopup)
                {
                    ObjFoldCheckPopup.TableId = Convert.ToString(objGameTablesViewModel.tableid);
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjFoldCheckPopup);
                    return;
                }
                // Sends the verb, user email, table id and amount separated by tabs and ended by a
                // newline. For example, "Call" for 50 on table 12 sends CALL, the email, 12 and
                // 50. The amount is formatted with the current culture.
                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("{0}\t{1}\t{2}\t{3}\n", Verb, App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid, ActionValue));
                // The action is marked as taken before the controls are hidden and the pre-play
                // panel is told HIDEPREPLAY.
                IsActionTaken = true;
                HideActionControlButtons();
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - SendPlayerAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Both public entry points forward unchanged to SendPlayerAction, so the same fold
        /// diversion and line format apply to each.
        /// </summary>
        public void OnButtonClickEvent(string ActionType, double ActionValue)
        {
            SendPlayerAction(ActionType, ActionValue);
        }

        public void OnButtonClickEventNew(string ActionType, double ActionValue)
        {
            SendPlayerAction(ActionType, ActionValue);
        }

        /// <summary>
        /// Decides whether the queued pre-play choice can run, given the buttons the server now
        /// offers.
        /// </summary>
        private bool IsPrePlay(string ActionButtons, string ActionValues)
        {
            try
            {
                // The list is split before any check, so a null list throws and returns false even
                // when fold-to-any-bet is set.
                string[] Buttons = ActionButtons.Split(',');
                // Fold-to-any-bet wins over whatever pre-play choice is selected.
                if (slideUp.IsFoldToAnyBet)
                    return true;
                // FOLD, CALL ANY and C/F always apply. CHECK needs "K" and CALL needs "L" as whole
                // list items; for example, with "F,K,R", CHECK gives true and CALL gives false.
                // Any other choice gives false.
                switch (PlayerPrePlayButton.PreplayActionType)
                {
                    case "FOLD":
                    case "CALL ANY":
                        return true;
                    case "CHECK":
                        return Buttons.Contains("K");
                    case "C/F":
                        return true;
                    case "CALL":
                        return Buttons.Contains("L");
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - IsPrePlay " + ex.Message + ex.StackTrace);
                return false;
            }
        }

        private void ShowMuckButtons()
        {
            try
            {
                // Only switches the panel type; the action control decides what the show/muck
                // panel displays.
                ActionControl.ControlPNLType = GameActionPanel.SHOWMUCKPANEL;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - ShowMuckButtons " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Menu And Gestures
        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            try
            {
                // Only a seated player (seat above 0) can toggle the bottom panel; a swipe flips
                // its current visibility.
                if (objGameTablesViewModel.MySeatNo > 0)
                    ShowBottomMenuAnimation(!slideUp.IsVisible);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - SwipeGestureRecognizer_Swiped " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows or hides the slide-up panel. Closing an open panel first sends its settings.
        /// </summary>
        private void ShowBottomMenuAnimation(bool IsShow)
        {
            try
            {
                if (!IsShow && slideUp.IsVisible)
                {
                    // the panel closes: its straddle and sit-out boxes go to the server
                    SendTourenySettingsCommand();
                    // Outside tournaments, a ticked sit-out-next-hand box becomes an immediate
                    // SITOUT action. The box is cleared first so the next close does not send it
                    // again.
                    if (slideUp.IsSitoutInNextHand && !IsTourney)
                    {
                        slideUp.IsSitoutInNextHand = false;
                        ActionControl_OnButtonClickEvent("SITOUT", 0);
                    }
                }
                // A 1 ms animation at rate 1 sets IsVisible on each tick. The repeat callback
                // returns false, so it runs once.
                slideUp.Animate("SLIDEUPPANEL", new Animation((v) => slideUp.IsVisible = IsShow, 0, 1), 1, 1, Easing.Linear, null, () => false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - ShowBottomMenuAnimation " + ex.Message + ex.StackTrace);
            }
        }

        private void AddRemovePanGesture(bool IsAdd)
        {
            try
            {
                // Removing first means adding never leaves two copies. Removing a recognizer that
                // is not present changes nothing.
                MainGridLayout.GestureRecognizers.Remove(SwipeUpGeasture);
                if (IsAdd)
                    MainGridLayout.GestureRecognizers.Add(SwipeUpGeasture);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - AddRemovePanGesture " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Leaves the table only when IsExit is true. It flags the view model as closing, logs out
        /// and frees the table's memory. It then asks the app to close this tab by RefererID and
        /// closes the game socket.
        /// </summary>
        public async void OnExitTable(bool IsExit)
        {
            try
            {
                if (!IsExit)
                    return;
                // The flag and logout come before the socket is closed below.
                objGameTablesViewModel.isCloseApplication = true;
                SendLogout();
                ReleaseGameTableMemory();
                MessagingCenter.Send<App, string>((App)Application.Current, "CloseTab", RefererID);
                objGameTablesViewModel.CloseSocketConnection();
                // The credit request goes through the app-wide socket, not the table socket that
                // was just closed.
                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync("CREDITINFO\n");
                // The modal page is popped only if one is on the stack. Because the method is
                // async void, callers cannot await the exit.
                if (Navigation.ModalStack.Count > 0)
                    await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnExitTable " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs a player-menu command after hiding the menu. Unknown commands do nothing.
        /// </summary>
        private async void PlayerMenuControl_OnNewSliderClicked(string Command)
        {
            try
            {
                ShowMenuControl(false);
                switch (Command)
                {
                    case "CREDIT":
                        await OnOpenCustomCreditPopup();
                        break;
                    case "STATS":
                        // Passes hands played, win count, chips bought in and the current credit
                        // of the player's seat, which is 0 when that seat has no model.
                        ObjplayerRealtimeResult.ShowResult(tablePlayerHandList.Count, objGameTablesViewModel.TotalWinnerCount, BoughtInChips, GetPlayerComponent(objGameTablesViewModel.MySeatNo)?.PlayerCredit ?? 0);
                        await PopupNavigation.Instance.PushAsync(ObjplayerRealtimeResult);
                        break;
                    case "HANDHISTORY":
                        // The hand list is copied into a new collection, so hands added later do
                        // not change the open popup's list.
                        ObjPlayerHandHistory.objHandHistoryList = new ObservableCollection<dynamic>(tablePlayerHandList);
                        ObjPlayerHandHistory.HandGameId = objGameTablesViewModel.GameID;
                        ObjPlayerHandHistory.Blinds = objGameTablesViewModel.Blinds;
                        ObjPlayerHandHistory.TourneyId = objGameTablesViewModel.TourneyID;
                        ObjPlayerHandHistory.IsTourney = IsTourney;
                        await PopupNavigation.Instance.PushAsync(ObjPlayerHandHistory);
                        break;
                    case "SITOUT":
                        ActionControl_OnButtonClickEvent("SITOUT", 0);
                        break;
                    case "CASHIER":
                        await Navigation.PushModalAsync(new CashierHomePage("DASHBOARD"));
                        break;
                    case "SETTINGS":
                        await PopupNavigation.Instance.PushAsync(ObjTableSettingPopup);
                        break;
                    case "INFO":
                        // Tournaments show the tourney info popup. Other tables bind the table
                        // info popup to the view model before showing it.
                        if (!IsTourney)
                            ObjgameTableInfoPopup.BindingContext = objGameTablesViewModel;
                        await PopupNavigation.Instance.PushAsync(IsTourney ? (PopupPage)ObjTourneyInfo : ObjgameTableInfoPopup);
                        break;
                    case "VISUALIZER":
                        // Sends "1", the session id and the table id as a message; no popup opens
                        // here.
                        MessagingCenter.Send<App, string[]>((App)Application.Current, "OPENVISUALIZERFILTER", new string[] { "1", objGameTablesViewModel.SessionID.ToString(), Convert.ToString(objGameTablesViewModel.tableid) });
                        break;
                }
            }
            catch (Exception ex)
            {
                // The command name is logged with the error so a failing menu entry can be told
                // apart.
                ModCommon.TraceLog("Error GameTable - PlayerMenuControl_OnNewSliderClicked " + Command + " " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>The chat icon opens the table's chat box (as the Cobra table's does).</summary>
        private async void OnChatIconTapped(object sender, EventArgs e)
        {
            // Opens the chat box only while a game table is open and the box is not already open.
            // IsPageOpen is set before the push to block a second open during the await.
            try
            {
                if (ModCommon.IsGameTableOpen && !ObjChatBox.IsPageOpen)
                {
                    ObjChatBox.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatBox);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnChatIconTapped " + ex.Message);
            }
        }

        private async void OnCloseClicked()
        {
            try
            {
                // A seated player is asked to confirm. A player with no seat leaves at once
                // through OnExitTable(true).
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    ObjTableExitPopup.TableExitMessage = "Are you sure want to leave the table.";     // as the Cobra table asks
                    await ObjTableExitPopup.ShowPopup();
                }
                else
                    OnExitTable(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnCloseClicked " + ex.Message + ex.StackTrace);
            }
        }

        private void OnLobbyClicked(object sender, EventArgs args)
        {
            // Sends false under ShowTableGameTable. The table's socket and state are not touched
            // here.
            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
        }
        #endregion

        #region Pots
        /// <summary>
        /// Moves all ten seat chips to the main pot in one 300 ms linear animation and waits for it
        /// to finish.
        /// </summary>
        private async Task CollectAllChipsToPot()
        {
            try
            {
                Animation animation = new Animation();
                // Each chip gets an X and a Y sub-animation from its current translation to the
                // main pot's, all running over the whole duration.
                animation.Add(0, 1, new Animation(v => PlayerChip1.TranslationX = v, PlayerChip1.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip1.TranslationY = v, PlayerChip1.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip2.TranslationX = v, PlayerChip2.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip2.TranslationY = v, PlayerChip2.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip3.TranslationX = v, PlayerChip3.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip3.TranslationY = v, PlayerChip3.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip4.TranslationX = v, PlayerChip4.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip4.TranslationY = v, PlayerChip4.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip5.TranslationX = v, PlayerChip5.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip5.TranslationY = v, PlayerChip5.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip6.TranslationX = v, PlayerChip6.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip6.TranslationY = v, PlayerChip6.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip7.TranslationX = v, PlayerChip7.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip7.TranslationY = v, PlayerChip7.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip8.TranslationX = v, PlayerChip8.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip8.TranslationY = v, PlayerChip8.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip9.TranslationX = v, PlayerChip9.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip9.TranslationY = v, PlayerChip9.TranslationY, MainPot.TranslationY));
                animation.Add(0, 1, new Animation(v => PlayerChip10.TranslationX = v, PlayerChip10.TranslationX, MainPot.TranslationX));
                animation.Add(0, 1, new Animation(v => PlayerChip10.TranslationY = v, PlayerChip10.TranslationY, MainPot.TranslationY));
                // TaskCompletionSource lets the callback-based Commit be awaited. TrySetResult
                // ignores any call after the first.
                TaskCompletionSource<bool> Completed = new TaskCompletionSource<bool>();
                // Frames every 16 ms over 300 ms. The name ties the animation to this page, so a
                // new commit with the same name replaces one still running.
                animation.Commit(this, "COLLECTALLCHIPSTOPOT", 16, 300, Easing.Linear, (v, c) =>
                {
                    // Amounts clear only in the finish step, so chips show their values while they
                    // fly. Each chip then returns to its default translation.
                    PlayerChip1.PlayerChipValue = 0;
                    PlayerChip1.TranslationX = PlayerChip1.DefaultX;
                    PlayerChip1.TranslationY = PlayerChip1.DefaultY;
                    PlayerChip2.PlayerChipValue = 0;
                    PlayerChip2.TranslationX = PlayerChip2.DefaultX;
                    PlayerChip2.TranslationY = PlayerChip2.DefaultY;
                    PlayerChip3.PlayerChipValue = 0;
                    PlayerChip3.TranslationX = PlayerChip3.DefaultX;
                    PlayerChip3.TranslationY = PlayerChip3.DefaultY;
                    PlayerChip4.PlayerChipValue = 0;
                    PlayerChip4.TranslationX = PlayerChip4.DefaultX;
                    PlayerChip4.TranslationY = PlayerChip4.DefaultY;
                    PlayerChip5.PlayerChipValue = 0;
                    PlayerChip5.TranslationX = PlayerChip5.DefaultX;
                    PlayerChip5.TranslationY = PlayerChip5.DefaultY;
                    PlayerChip6.PlayerChipValue = 0;
                    PlayerChip6.TranslationX = PlayerChip6.DefaultX;
                    PlayerChip6.TranslationY = PlayerChip6.DefaultY;
                    PlayerChip7.PlayerChipValue = 0;
                    PlayerChip7.TranslationX = PlayerChip7.DefaultX;
                    PlayerChip7.TranslationY = PlayerChip7.DefaultY;
                    PlayerChip8.PlayerChipValue = 0;
                    PlayerChip8.TranslationX = PlayerChip8.DefaultX;
                    PlayerChip8.TranslationY = PlayerChip8.DefaultY;
                    PlayerChip9.PlayerChipValue = 0;
                    PlayerChip9.TranslationX = PlayerChip9.DefaultX;
                    PlayerChip9.TranslationY = PlayerChip9.DefaultY;
                    PlayerChip10.PlayerChipValue = 0;
                    PlayerChip10.TranslationX = PlayerChip10.DefaultX;
                    PlayerChip10.TranslationY = PlayerChip10.DefaultY;
                    Completed.TrySetResult(true);
                });
                await Completed.Task;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - CollectAllChipsToPot " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Step callback that sets side pot 1's amount to 0 on every tick, whatever v is.
        /// </summary>
        private void OnSidePot1Moved(double v)
        {
            SidePot1.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 2's amount.
        /// </summary>
        private void OnSidePot2Moved(double v)
        {
            SidePot2.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 3's amount.
        /// </summary>
        private void OnSidePot3Moved(double v)
        {
            SidePot3.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 4's amount.
        /// </summary>
        private void OnSidePot4Moved(double v)
        {
            SidePot4.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 5's amount.
        /// </summary>
        private void OnSidePot5Moved(double v)
        {
            SidePot5.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 6's amount.
        /// </summary>
        private void OnSidePot6Moved(double v)
        {
            SidePot6.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 7's amount.
        /// </summary>
        private void OnSidePot7Moved(double v)
        {
            SidePot7.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 8's amount.
        /// </summary>
        private void OnSidePot8Moved(double v)
        {
            SidePot8.PlayerChipValue = 0;
        }

        /// <summary>
        /// Step callback that zeroes side pot 9's amount.
        /// </summary>
        private void OnSidePot9Moved(double v)
        {
            SidePot9.PlayerChipValue = 0;
        }

        /// <summary>
        /// Finish callback for the side-pot moves. It puts all nine side pots back at their default
        /// translation. The amounts were already zeroed by the OnSidePotNMoved steps.
        /// </summary>
        private void OnMoveSidePotToWinnerFinished(double v, bool c)
        {
            try
            {
                SidePot1.TranslationX = SidePot1.DefaultX;
                SidePot1.TranslationY = SidePot1.DefaultY;
                SidePot2.TranslationX = SidePot2.DefaultX;
                SidePot2.TranslationY = SidePot2.DefaultY;
                SidePot3.TranslationX = SidePot3.DefaultX;
                SidePot3.TranslationY = SidePot3.DefaultY;
                SidePot4.TranslationX = SidePot4.DefaultX;
                SidePot4.TranslationY = SidePot4.DefaultY;
                SidePot5.TranslationX = SidePot5.DefaultX;
                SidePot5.TranslationY = SidePot5.DefaultY;
                SidePot6.TranslationX = SidePot6.DefaultX;
                SidePot6.TranslationY = SidePot6.DefaultY;
                SidePot7.TranslationX = SidePot7.DefaultX;
                SidePot7.TranslationY = SidePot7.DefaultY;
                SidePot8.TranslationX = SidePot8.DefaultX;
                SidePot8.TranslationY = SidePot8.DefaultY;
                SidePot9.TranslationX = SidePot9.DefaultX;
                SidePot9.TranslationY = SidePot9.DefaultY;
                // Clearing the list here means the next payout starts with no leftover side-pot
                // moves.
                moveSidePotArray.Clear();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnMoveSidePotToWinnerFinished " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Emoji
        /// <summary>
        /// Starts a 250 ms move of emoji 6 to SenderLocation without waiting for it. Each call
        /// restarts the move from the image's current place.
        /// </summary>
        void EmojiMoverTranslateToSender6(double v)
        {
            this.EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        /// <summary>
        /// Emoji 1 uses three step callbacks: Step1 makes it visible, and Step2 and Step3 copy v
        /// into its X and Y translation.
        /// </summary>
        void opEmojiMover1Step1(double v)
        {
            EmojiMover1.IsVisible = true;
        }

        /// <summary>
        /// For example, v = 40 puts emoji 1 40 units right of its laid-out place.
        /// </summary>
        void opEmojiMover1Step2(double v)
        {
            EmojiMover1.TranslationX = v;
        }

        /// <summary>
        /// Vertical counterpart of Step2; v becomes the Y offset.
        /// </summary>
        void opEmojiMover1Step3(double v)
        {
            EmojiMover1.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 2 as its animation starts.
        /// </summary>
        void opEmojiMover2Step1(double v)
        {
            EmojiMover2.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 2 follows v.
        /// </summary>
        void opEmojiMover2Step2(double v)
        {
            EmojiMover2.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 2 follows v.
        /// </summary>
        void opEmojiMover2Step3(double v)
        {
            EmojiMover2.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 3.
        /// </summary>
        void opEmojiMover3Step1(double v)
        {
            EmojiMover3.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 3 follows v.
        /// </summary>
        void opEmojiMover3Step2(double v)
        {
            EmojiMover3.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 3 follows v.
        /// </summary>
        void opEmojiMover3Step3(double v)
        {
            EmojiMover3.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 4.
        /// </summary>
        void opEmojiMover4Step1(double v)
        {
            EmojiMover4.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 4 follows v.
        /// </summary>
        void opEmojiMover4Step2(double v)
        {
            EmojiMover4.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 4 follows v.
        /// </summary>
        void opEmojiMover4Step3(double v)
        {
            EmojiMover4.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 5.
        /// </summary>
        void opEmojiMover5Step1(double v)
        {
            EmojiMover5.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 5 follows v.
        /// </summary>
        void opEmojiMover5Step2(double v)
        {
            EmojiMover5.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 5 follows v.
        /// </summary>
        void opEmojiMover5Step3(double v)
        {
            EmojiMover5.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 6.
        /// </summary>
        void opEmojiMover6Step1(double v)
        {
            EmojiMover6.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 6 follows v.
        /// </summary>
        void opEmojiMover6Step2(double v)
        {
            EmojiMover6.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 6 follows v.
        /// </summary>
        void opEmojiMover6Step3(double v)
        {
            EmojiMover6.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 7.
        /// </summary>
        void opEmojiMover7Step1(double v)
        {
            EmojiMover7.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 7 follows v.
        /// </summary>
        void opEmojiMover7Step2(double v)
        {
            EmojiMover7.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 7 follows v.
        /// </summary>
        void opEmojiMover7Step3(double v)
        {
            EmojiMover7.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 8.
        /// </summary>
        void opEmojiMover8Step1(double v)
        {
            EmojiMover8.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 8 follows v.
        /// </summary>
        void opEmojiMover8Step2(double v)
        {
            EmojiMover8.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 8 follows v.
        /// </summary>
        void opEmojiMover8Step3(double v)
        {
            EmojiMover8.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 9.
        /// </summary>
        void opEmojiMover9Step1(double v)
        {
            EmojiMover9.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 9 follows v.
        /// </summary>
        void opEmojiMover9Step2(double v)
        {
            EmojiMover9.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 9 follows v.
        /// </summary>
        void opEmojiMover9Step3(double v)
        {
            EmojiMover9.TranslationY = v;
        }

        /// <summary>
        /// Shows emoji 10. None of these steps hide it again; hiding is left to other code.
        /// </summary>
        void opEmojiMover10Step1(double v)
        {
            EmojiMover10.IsVisible = true;
        }

        /// <summary>
        /// X offset of emoji 10 follows v.
        /// </summary>
        void opEmojiMover10Step2(double v)
        {
            EmojiMover10.TranslationX = v;
        }

        /// <summary>
        /// Y offset of emoji 10 follows v.
        /// </summary>
        void opEmojiMover10Step3(double v)
        {
            EmojiMover10.TranslationY = v;
        }

        #endregion
    }
}
