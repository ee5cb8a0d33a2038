/*
 * Reacts to one seat-tagged table command from the game server by updating the local table screen
 * for that seat or for the local player. `ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl`
 * first forwards the raw command to `objBaseGameTable`, then switches on `e.command` to drive the
 * hole cards, hand history, bet bar, action and pre-play panels, dealer chip, chat box and tourney
 * level label. Most branches compare `e.playerSeatNo` with `objGameTablesViewModel.MySeatNo` to
 * tell the local player's events from other seats'. Each step has its own try/catch that only
 * logs, so a malformed field ends that step and leaves the others running.
 */
using Android.Content;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.Chat;
using BraroDex.Views.CocossharpGameTable;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.GameTables.SubViews.Tourneys;
using BraroDex.Views.GameTables.TableEvents;
using Rg.Plugins.Popup.Extensions;
using Plugin.CurrentActivity;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using BraroDex.Models;
using ProgressRingControl;
using System.Timers;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// This method will get the data and perform the updates.
        /// </summary>
        /// <returns>The game player all command action update player control.</returns>
        /// <param name="e">E.</param>
        private Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            // Outer guard so that no exception escapes to the event raiser; the method always
            // returns a completed task whatever happens inside.
            try
            {
                try
                {
                    // Every command goes to the base table's player controls before the
                    // command-specific handling below, and a failure here is logged by the catch
                    // that follows so the second switch still runs.
                    objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
                    switch (e.playerSeatNo)
                    {
                        case 1:
                            var test = Player1.OBJPlayerModel.PlayerName;
                            break;
                        case 2:
                            var test2 = Player2.OBJPlayerModel.PlayerName;
                            break;
                        case 3:
                            var test3 = Player3.OBJPlayerModel.PlayerName;
                            break;
                        case 4:
                            var test4 = Player4.OBJPlayerModel.PlayerName;
                            break;
                        case 5:
                            var test5 = Player5.OBJPlayerModel.PlayerName;
                            break;
                        case 6:
                            var test6 = Player6.OBJPlayerModel.PlayerName;
                            break;
                        case 7:
                            var test7 = Player7.OBJPlayerModel.PlayerName;
                            break;
                        case 8:
                            var test8 = Player8.OBJPlayerModel.PlayerName;
                            break;
                        case 9:
                            var test9 = Player9.OBJPlayerModel.PlayerName;
                            break;
                        case 10:
                            var test10 = Player10.OBJPlayerModel.PlayerName;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + ex.Message + ex.StackTrace);
                }
                // Command-specific work; an exception not caught inside a case is logged with the
                // command name by the catch at the end.
                try
                {
                    switch (e.command)
                    {
                        // `SETDETAILS` carries a seat's hand setup. Index 7 holds the
                        // space-separated hole-card codes, index 8 the sit-out flag and index 5
                        // the dealer flag.
                        case "SETDETAILS":
                            // Cards, hand history and sit-out state apply only when the details
                            // are for the local player's own seat.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                            {
                                // An open table credit form is closed automatically once the
                                // player's own seat details arrive.
                                if (ObjTableCreditForm != null)
                                {
                                    if (ObjTableCreditForm.IsPageOpen)
                                    {
                                        ObjTableCreditForm.AutoCloseForm();
                                    }
                                }
                                try
                                {
                                    // Example: "12 40" splits into `["12", "40"]`, which fills
                                    // card 1 and card 2. Omaha variants need 4, 5, 6 or 7 tokens,
                                    // and a missing token throws `IndexOutOfRangeException`, which
                                    // the catch below logs.
                                    string[] splitString = e.objCommandDetails[7].Split(' ');
                                    // Cards are set unless the first token contains "-1" and does
                                    // not contain "-2". For example "-1 -1" skips card setup,
                                    // while "-2 ..." and "5 ..." go ahead.
                                    if (splitString[0].Contains("-1") == false || splitString[0].Contains("-2") == true)
                                    {
                                        // `GetMultiTabCard` gives the values shown in the player's
                                        // card view, while the hand-history entry below takes its
                                        // values from `GetDeckCard` for the same codes.
                                        ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[0]));
                                        ObjPlayerCards.PlayerCard2 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[1]));
                                        // Every Omaha flag adds cards 3 and 4. Five-card tables
                                        // add card 5, six-card tables add cards 5 and 6, and
                                        // seven-card tables add cards 5 through 7.
                                        if (IsOmahaTable == true || IsOmahaTourney == true || IsOmahaTable5 == true || IsOmahaTable6 == true || IsOmahaTable7 == true)
                                        {
                                            ObjPlayerCards.PlayerCard3 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[2]));
                                            ObjPlayerCards.PlayerCard4 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[3]));
                                            if (IsOmahaTable5 == true)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[4]));
                                            }
                                            if (IsOmahaTable6 == true)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[4]));
                                                ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[5]));
                                            }
                                            else if (IsOmahaTable7 == true)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[4]));
                                                ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[5]));
                                                ObjPlayerCards.PlayerCard7 = ModCommon.GetMultiTabCard(Convert.ToInt32(splitString[6]));
                                            }
                                        }
                                        // A new history entry for the local user and the current
                                        // hand number is created for every seat-details command
                                        // that passes the check above.
                                        CurrentHandDeatials = new LastHandDetailsList();
                                        CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                                        CurrentHandDeatials.HandNumber = objGameTablesViewModel.HandNumber;
                                        // Inserting at index 0 keeps the newest hand first in
                                        // `tablePlayerHandList`.
                                        tablePlayerHandList.Insert(0, CurrentHandDeatials);
                                        // The first two tokens go to `MyCard1` and `MyCard4`, and
                                        // the Omaha extras fill `MyCard2`, `MyCard3` and then
                                        // `MyCard5` to `MyCard7`. On a two-card table `MyCard2`
                                        // and `MyCard3` stay unset.
                                        CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[0]));
                                        CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[1]));
                                        if (IsOmahaTable == true || IsOmahaTourney == true || IsOmahaTable5 == true || IsOmahaTable6 == true || IsOmahaTable7 == true)
                                        {
                                            CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[2]));
                                            CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[3]));
                                            if (IsOmahaTable5 == true)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[4]));
                                            }
                                            if (IsOmahaTable6 == true)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[5]));
                                            }
                                            else if (IsOmahaTable7 == true)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[5]));
                                                CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(splitString[6]));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    ModCommon.TraceLog("Error GameTable -  SETDETAILS " + ex1.Message + ex1.StackTrace);
                                }
                                // Kept in its own try so that a card-parsing failure above does
                                // not stop the sit-out state from being restored.
                                try
                                {
                                    if (Convert.ToBoolean(e.objCommandDetails[8]) == true)
                                    {
                                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                        ShowHideBetBar(false);
                                        ActionControl.IsPlayerSitout = true; // For showing : I am back button
                                        ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    ModCommon.TraceLog("Error GameTable SETDETAILS " + ex1.Message + ex1.StackTrace);
                                }
                            }
                            // Runs for any seat, not just the local one, so every client moves the
                            // dealer chip to the seat flagged at index 5.
                            try
                            {
                                if (Convert.ToBoolean(e.objCommandDetails[5]) == true)
                                {
                                    SetDealerChip(Convert.ToInt32(e.playerSeatNo));
                                }
                            }
                            catch (Exception ex1)
                            {
                                ModCommon.TraceLog("Error GameTable SETDETAILS " + ex1.Message + ex1.StackTrace);
                            }
                            break;
                        case "CALLOUT":
                            // When the local player's turn is called out while the bottom slide-up
                            // menu is open, that menu is animated closed.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo && slideUp.IsVisible == true)
                            {
                                ShowBottomMenuAnimation(false);
                            }
                            break;
                        case "SETMYASEATNUMBER":
                            // Action buttons are hidden first. If the local player now holds a
                            // seat, the pending reservation is cleared with -1 and the
                            // table-settings button handler runs with an empty tag and 0.
                            HideActionControlButtons();
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                objGameTablesViewModel.SeatNoForReserve = -1;
                                ObjTableSettingPopup_OnButtonClickEvent("", 0);
                            }
                            break;
                        case "MOVEPLAYERACTION":
                            try
                            {
                                // Marks the player's cards as selected unless they are already in
                                // the highlight state, and guards against no card view existing
                                // yet.
                                if (ObjPlayerCards != null && ObjPlayerCards.HighLightCard != GameTableCard.HIGHTLIGHT)
                                {
                                    ObjPlayerCards.IsSelected = true;
                                }
                                // A move action closes the bottom menu, the bet bar and the
                                // pre/post action button, so none of them stays open after the
                                // turn moves on.
                                if (slideUp.IsVisible == true)
                                {
                                    ShowBottomMenuAnimation(false);
                                }
                                ShowHideBetBar(false);
                                if (PlayerPREPOSTActionButton.IsVisible == true)
                                {
                                    PlayerPREPOSTActionButton.IsVisible = false;
                                }
                            }
                            catch (Exception ex1)
                            {
                                ModCommon.TraceLog("Error GameTable -  MOVEPLAYERACTION " + ex1.Message + ex1.StackTrace);
                            }
                            break;
                        case "HIDECARDSFOLD":
                            // The fold handling is queued to the main thread and runs after this
                            // method has already returned. The lambda captures `e`, so it reads
                            // the command's fields when it runs.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Only the folding local player has controls to clear.
                                    // `IsActionTaken` is set so the turn counts as acted on, and
                                    // both the pre-play and action panels are hidden.
                                    if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                                    {
                                        IsActionTaken = true;
                                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                        ShowHideBetBar(false);
                                        if (PlayerPREPOSTActionButton.IsVisible == true)
                                        {
                                            PlayerPREPOSTActionButton.IsVisible = false;
                                        }
                                        // Passing true to `AddRemovePanGesture` is the last step
                                        // after a local fold, once every action control has been
                                        // hidden.
                                        AddRemovePanGesture(true);
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    ModCommon.TraceLog("Error HIDECARDSFOLD " + ex1.Message);
                                }
                            });
                            break;
                        case "PREPLAY":
                            // Like the fold case, this is posted to the main thread, and its own
                            // try/catch logs any failure because the outer catches cannot see
                            // exceptions thrown there.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    IsActionTaken = true;
                                    objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                                    objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                    // The existing pre-play panel is hidden and then told to show
                                    // `PREPLAY` with fields 2 and 3 of the command. A command with
                                    // fewer than four fields throws inside the queued lambda and
                                    // is logged there.
                                    objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new string[] { e.objCommandDetails[2], e.objCommandDetails[3] });
                                    ShowHideBetBar(false);
                                    if (PlayerPREPOSTActionButton.IsVisible == true)
                                    {
                                        PlayerPREPOSTActionButton.IsVisible = false;
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    ModCommon.TraceLog("Error PREPLAY " + ex1.Message);
                                }
                            });
                            break;
                        case "SHOWMUCK":
                            // Every action control is cleared before the show/muck choice appears.
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            ShowHideBetBar(false);
                            HideActionControlButtons();
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                            // The other user's name from field 2 is stored before
                            // `ShowMuckButtons` runs.
                            ShowMuckOtherUserName = e.objCommandDetails[2];
                            ShowMuckButtons();
                            break;
                        case "CHAT":
                            try
                            {
                                try
                                {
                                    // Muting is checked only for a real seat (above 0). A muted
                                    // sender's message is dropped by the `break` below, which
                                    // leaves the switch case entirely.
                                    if (e.playerSeatNo > 0)
                                    {
                                        // An empty seat component gives -1, which is only found in
                                        // the note dictionary if a note exists under that key.
                                        var playerId = GetPlayerComponent(e.playerSeatNo)?.PlayerId??-1;
                                        if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(playerId))
                                        {
                                            PlayerNoteDetails objPlayerNoteDetails = SettingsImplementationChanges.ObjPlayerNote[playerId];
                                            if (objPlayerNoteDetails != null)
                                            {
                                                if (objPlayerNoteDetails.IsMutePlayer == true)
                                                {
                                                    // This `break` leaves the `switch`, not just the
                                                    // try, so no chat entry is built for a muted player.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTable case CHAT: " + ex.Message + ex.StackTrace);
                                }
                                string ProfileImageSource = "";
                                string username = "";
                                // Field 1 has the form "sender>message". If it has no '>', reading
                                // index 1 throws, and the catch at the end of this case logs it.
                                var userDisplayData = e.objCommandDetails[1].Split('>');
                                // If the sender matches the logged-in user's email, the user's own
                                // name and profile image are used. Otherwise the seat's display
                                // name and image URL are used, and for seat 0 or below the name
                                // stays empty.
                                if (App.objMainUserViewModel.UserEmail == userDisplayData[0].ToString().Trim())
                                {
                                    username = userDisplayData[0].ToString().Trim();
                                    ProfileImageSource = App.objMainUserViewModel.ProfileImageSource;
                                }
                                else if (e.playerSeatNo > 0)
                                {
                                    username = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
                                    ProfileImageSource = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
                                }

                                // An empty image from either source falls back to the
                                // "Avatar_icon" resource so the chat row still has a picture.
                                if (string.IsNullOrEmpty(ProfileImageSource))
                                {
                                    ProfileImageSource = "Avatar_icon";
                                }
                                // The literal text "//n" in the message becomes a real line break.
                                // For example "hi//nthere" shows on two lines.
                                var message = userDisplayData[1].ToString().Contains("//n") == true ? userDisplayData[1].ToString().Replace("//n", "\n") : userDisplayData[1].ToString();
                                string[] chatDetails = new string[] { username, message, ProfileImageSource };
                                // The chat details are built even when no chat box exists and are
                                // then discarded.
                                if (ObjChatBox != null)
                                {
                                    ObjChatBox.ReceiveChat(chatDetails);
                                }
                            }
                            catch (Exception ex1)
                            {
                                ModCommon.TraceLog("Error GAMETABLE CHAT " + ex1.Message);
                            }

                            break;
                        case "MESSAGE":
                            try
                            {
                                // Every non-null message goes into the chat box first, and then
                                // the text is checked for the special server notices below.
                                if (e.objCommandDetails[1] != null)
                                {
                                    if (ObjChatBox != null)
                                    {
                                        ObjChatBox.AddMessagesToChat(e.objCommandDetails[1].ToString());
                                    }
                                    // Matching uses `string.Contains`, which is ordinal and
                                    // case-sensitive, so the server text must match these phrases
                                    // exactly. The add-on and rebuy waits stop the level timer and
                                    // put a translated wait text in place of the level time.
                                    if (e.objCommandDetails[1].ToString().Contains("Wait for ADDON time to finish"))
                                    {
                                        if (levelChangeTimer != null)
                                        {
                                            levelChangeTimer.Stop();
                                        }
                                        objGameTablesViewModel.LevelTime = App.translateExtension.TranslateTextValue("chatMsgWaitForAddon");
                                    }
                                    else if (e.objCommandDetails[1].ToString().Contains("Wait for REBUY time to finish"))
                                    {
                                        if (levelChangeTimer != null)
                                        {
                                            levelChangeTimer.Stop();
                                        }
                                        objGameTablesViewModel.LevelTime = App.translateExtension.TranslateTextValue("lblWaitForRebuy");
                                    }
                                    else if (e.objCommandDetails[1].ToString().Contains("Player with same IP already login.Please close the table."))
                                    {
                                        // A duplicate-IP notice reloads the table with a
                                        // translated closing message, in place of the timer
                                        // handling above.
                                        OnReloadTable(App.translateExtension.TranslateTextValue("El jugador con la misma IP ya ha iniciado sesión.\\en Mesa cerrada"));
                                    }
                                }
                            }
                            catch (Exception ex1)
                            {
                                ModCommon.TraceLog("Error CMD-MESSAGE " + ex1.Message);
                            }
                            break;
                        case "CLEARSTANDUPNSITOUT":
                            // Standing up or coming back clears the sit-out flag and hides the
                            // action panel, the pre-play panel and the bet bar together.
                            ActionControl.IsPlayerSitout = false;
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                            ShowHideBetBar(false);
                            break;
                        case "SINGLEBOUNTYUPDATE":
                            // Single bounty updates are only logged here, and no table state
                            // changes.
                            ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails);
                            break;
                    }

                }
                catch (Exception ex1)
                {
                    // The label in this log names the command, which tells which case failed.
                    ModCommon.TraceLog($"Error OnSetToSinglePlayerAction command = {e.command}, Msg = {ex1.Message}, Stacktrace = {ex1.StackTrace} ");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ex.Message + ex.StackTrace);
            }
            // All work except the two main-thread posts runs synchronously before this point, so
            // the returned task is already complete.
            return Task.CompletedTask;
        }
        #endregion

    }
}
