/*
 * Applies table commands to this game table page, updating its view model, action panel, popups,
 * notifier, timers and pot dictionaries. The single handler switches on the command name and reads
 * the payload by position from the command details, starting at index 1. Several cases only seed
 * state used elsewhere in the class: the waiting, new-game and confirm counters are set here just
 * before their matching timers start, and the split-pot, side-pot and move-side-pot dictionaries
 * are upserted by key. A parse or index error in any case is caught once at the bottom, logged
 * with the command name, and leaves any writes that case already made in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.GameTables.CobraSubViews;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Runs synchronously and returns an already completed task, so callers that await it
        /// resume at once. Calls such as the speech and socket sends are started without being
        /// awaited. Command names that match no case do nothing and still return normally.
        /// </summary>
        private Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Array copy of the details, indexed exactly like e.objCommandDetails. Several
                // cases use it for the length check in TABLENOTIFICATION and the loops in the
                // table info cases.
                string[] Param = e.objCommandDetails.ToArray();
                switch (e.command)
                {
                    case "ACESFOUND":
                        {
                            // Joins details 1 and 2 with a newline, so the notification box shows
                            // two lines.
                            OBJTableNotificationBox.TableNotificationMessage = e.objCommandDetails[1] + "\n" + e.objCommandDetails[2];
                            break;
                        }

                    case "SPEECH":
                        {
                            // The returned task is not awaited, so speech runs on while the switch
                            // returns.
                            SpeekFrommethodAsync(e.objCommandDetails[1]);
                            break;
                        }

                    case "FINALWINNER":
                        {
                            this.ObjCobraFinalWinnerPanel.WinningMessage = e.objCommandDetails[1];
                            this.ObjCobraFinalWinnerPanel.ShowWinnerPanel();
                            break;
                        }
                        
                    case "WAITGAME":
                        {
                            // Hiding the panel and stopping the new-game timer here means a
                            // pending new-game countdown stops, and clearing the waiting text
                            // stops a stale countdown from staying on screen.
                            this.ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            this.TableNewGameWattingTimer?.Stop();
                            ObjGameTablesViewModel.TableWattingTimeText = "";
                            break;
                        }
                        
                    case "WATCHERPANEL":
                        {
                            this.ObjGameTablesViewModel.IsVisibleTableNotificationMessage = true;
                            ObjGameTablesViewModel.TableNotificationmessages = e.objCommandDetails[1];

                            break;
                        }
                        
                    case "WAITPANEL":
                        {
                            // Any value other than "SHOW" (compared in upper case, so "show" also
                            // matches) shows the general wait notice with an optional countdown.
                            // "SHOW" puts the waiting-players panel on the action control instead,
                            // but only for a seated player.
                            if (e.objCommandDetails[2].ToUpper() != "SHOW")
                            {
                                this.ObjGameTablesViewModel.IsVisibleTableNotificationMessage = true;

                                // Only two fixed messages are ever shown. Any detail text
                                // containing "Players are making decisions" picks the first, and
                                // all other text picks the second.
                                ObjGameTablesViewModel.TableNotificationmessages = e.objCommandDetails[1].Contains("Players are making decisions") ? "Please wait\nPlayers are making decisions to start or wait the game." : "Please wait \nOther players will be joining shortly.";


                                // Detail 3 is the countdown in seconds. For example, "30" sets
                                // WattingTimeCounter to 30 and starts a 1000 ms timer. "0" or a
                                // negative value clears the text and stops the timer. Text that is
                                // not a number throws and ends in the outer catch.
                                if (Convert.ToInt32(e.objCommandDetails[3]) > 0)
                                {
                                    // The timer is created and its Elapsed handler attached only
                                    // once, so later WAITPANEL commands reuse it and the handler
                                    // is never attached twice. System.Timers.Timer raises Elapsed
                                    // on a thread-pool thread, not the UI thread.
                                    if (TableWattingPlayersTimer == null)
                                    {
                                        TableWattingPlayersTimer = new Timer(1000);
                                        TableWattingPlayersTimer.Elapsed += OnWattingPlayersTimerStart;
                                    }
                                    WattingTimeCounter = Convert.ToInt32(e.objCommandDetails[3]);

                                    TableWattingPlayersTimer.Start();
                                }
                                else
                                {
                                    ObjGameTablesViewModel.TableWattingTimeText = "";
                                    WattingTimeCounter = 0;
                                    TableWattingPlayersTimer?.Stop();
                                }
                            }
                            else if (ObjGameTablesViewModel.MySeatNo > 0)
                            {
                                this.ActionControl.WattingPlayersgamestartText = e.objCommandDetails[1];
                                this.ActionControl.ControlPNLType = GameActionPanel.WATTINGPLAYERSPANEL;

                                // Both countdowns are reset and the new-game timer is stopped, so
                                // the waiting-players panel does not compete with an earlier
                                // countdown.
                                WattingTimeCounter = 0;
                                NewGameWattingTimeCounter = 0;
                                TableNewGameWattingTimer?.Stop();
                            }
                            break;
                        }
                        
                    case "NEWGAMESTART":
                        // Only a positive MySeatNo gets the new-game panel. Detail 2 sets the
                        // countdown before the timer starts, so the first tick sees the new value.
                        // If the timer is null, the panel shows but nothing is started here.
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            this.ActionControl.NewgamestartText = e.objCommandDetails[1];
                            NewGameWattingTimeCounter = Convert.ToInt32(e.objCommandDetails[2]);
                            this.ActionControl.ControlPNLType = GameActionPanel.NEWGAMEPANEL;
                            TableNewGameWattingTimer?.Start();
                        }
                        break;
                        
                    case "CONFIRMPANEL":
                        this.ActionControl.ConformPanelText = e.objCommandDetails[1];
                        // The counter is set before the panel type changes and the timer starts.
                        // The null-conditional start means a missing timer leaves the confirm
                        // panel shown with no countdown started.
                        this.ConformStartGameTimeCounter = Convert.ToInt32(e.objCommandDetails[2]);
                        this.ActionControl.ControlPNLType = GameActionPanel.CONFIRMPANEL;


                        this.ConformStartGameTimer?.Start();
                        break;
                        
                    case "REENTRY":
                        var reentryemail = e.objCommandDetails[1];
                        // Exact, case-sensitive comparison with the signed-in user's email, unlike
                        // SEATAVAILABLE, which trims and upper-cases both sides. Details 2, 3 and
                        // 4 are starting points, fee and minimum points. The fee is formatted
                        // through the currency converter with the app culture.
                        if (reentryemail == App.objMainUserViewModel.UserEmail)
                        {
                            ObjReEntryPopup.IsNewPlayerReentry = false;
                            ObjReEntryPopup.HeaderText = "Re-Entry";
                            ObjReEntryPopup.ReEntryMessage = "Do you want to Re-Enter?";
                            ObjReEntryPopup.StartingPoints = Convert.ToDouble(e.objCommandDetails[2]);
                            ObjReEntryPopup.ReEntryText = "Re-Entry Fee : " + ObjCurrencyConverter.Convert(Convert.ToDouble(e.objCommandDetails[3]), typeof(string), null, App.CustCultureInfo);
                            ObjReEntryPopup.MinPoints = Convert.ToDouble(e.objCommandDetails[4]);
                            ObjReEntryPopup.AcceptBtnText = App.translateExtension.TranslateTextValue("lblAccept");
                            ObjReEntryPopup.RejectBtnText = App.translateExtension.TranslateTextValue("lblReject");
                            ObjReEntryPopup.IsEnabledBtns = true;
                            ObjReEntryPopup.ShowReenntryPanel();
                        }
                        break;
                        
                    case "NEWPLAYERREENTRY":
                        var newreentryemail = e.objCommandDetails[1];
                        // Same field layout as REENTRY. Only the flag, the header and message
                        // texts, the "Entry Fee" label and the Yes/No button texts differ, so the
                        // popup can tell the two flows apart through IsNewPlayerReentry.
                        if (newreentryemail == App.objMainUserViewModel.UserEmail)
                        {
                            ObjReEntryPopup.IsNewPlayerReentry = true;
                            ObjReEntryPopup.HeaderText = "Notice";
                            ObjReEntryPopup.ReEntryMessage = "Please confirm to continue the game with.";
                            ObjReEntryPopup.StartingPoints = Convert.ToDouble(e.objCommandDetails[2]);
                            ObjReEntryPopup.ReEntryText = "Entry Fee : " + ObjCurrencyConverter.Convert(Convert.ToDouble(e.objCommandDetails[3]), typeof(string), null, App.CustCultureInfo);
                            ObjReEntryPopup.MinPoints = Convert.ToDouble(e.objCommandDetails[4]);
                            ObjReEntryPopup.AcceptBtnText = App.translateExtension.TranslateTextValue("lblYes");
                            ObjReEntryPopup.RejectBtnText = App.translateExtension.TranslateTextValue("lblNo");
                            ObjReEntryPopup.IsEnabledBtns = true;
                            ObjReEntryPopup.ShowReenntryPanel();
                        }
                        break;
                        
                    case "AUTODISCARD":
                    {
                        var objplayerloaction = GetPlayerLocation(Convert.ToInt32(Param[1]));
                        var X = objplayerloaction.X;
                        var Y = objplayerloaction.Y;
                        break;
                    }
                    case "CONNECTPLAYER":
                        // Compares GameID and MoneyType as strings.
                        if (ObjGameTablesViewModel.GameID != "15")
                        {
                            if (ObjGameTablesViewModel.MoneyType == "R")
                            {
                                var chip = App.objMainUserViewModel.PlayerChip;
                            }
                            else
                            {
                                var Playerchip = App.objMainUserViewModel.PlayerPlayChip;
                            }
                        }
                        break;
                        
                    case "INVITEALL":
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            this.ActionControl.ControlPNLType = GameActionPanel.INVITEFRIENDPANEL;


                        }
                        break;
                        
                    case "DISABLEINVITE":
                        // Acts only while the invite panel is the current panel, so a
                        // DISABLEINVITE arriving after the panel has changed leaves the other
                        // panel alone.
                        if (this.ActionControl.ControlPNLType == GameActionPanel.INVITEFRIENDPANEL)
                        {
                            this.HideActionControlButtons();
                            this.ActionControl.OnDisableInviteFriendPanel(false);
                        }
                        break;
                        
                    case "SEATOUT":
                        if (this.ObjGameTablesViewModel.MySeatNo == Convert.ToInt32(e.objCommandDetails[1]))
                        {
                            string message = "Your table Balance is low.\n Please TopUp Credit.";
                            this.ObjGameTablesViewModel.IsVisibleIamback = true;
                            this.ObjGameTablesViewModel.IsVisiblePopMassage = false;
                            this.ObjGameTablesViewModel.PopMassage = message;
                        }
                        break;
                        
                    case "TABLENOTIFICATION":
                        try
                        {
                            // Defaults to 10000 when no fourth field is sent. For example, four
                            // fields ending in "5000" pass 5000 instead. The local try/catch logs
                            // a bad number without going through the outer handler.
                            int NextTime = 10000;
                            if (Param.Length > 3)
                            {
                                NextTime = Convert.ToInt32(Param[3]);
                            }
                            TableNotifier.ShowNotificationControl(Param[1].ToString(), NextTime);


                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error TABLENOTIFICATION " + ex.Message.ToString());
                        }
                        break;
                        
                    case "HIDERELOADPANEL":
                        try
                        {
                            TableNotifier.HideNotificationControl();
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error HIDERELOADPANEL " + ex.Message.ToString());
                        }
                        break;
                        
                    case "LOGOUT":
                        // Field 4 holds the seat. Only a logout for the local seat hides the
                        // action panel and clears the sit-out flag.
                        if (Convert.ToInt32(Param[4]) == ObjGameTablesViewModel.MySeatNo)
                        {
                            this.ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            this.ActionControl.IsPlayerSitout = false;
                        }
                        break;
                        
                    case "SEATAVAILABLE":
                        // The email check runs first, so GetPlayerComponent2 is only looked up for
                        // the local user. The seat in field 2 must still be available to sit,
                        // which avoids reseating on a taken seat, and then the same path as a
                        // seat-here click is used.
                        if (App.objMainUserViewModel.UserEmail.ToUpper() == Param[1].Trim().ToUpper() &&
                        this.GetPlayerComponent2(Convert.ToInt32(Param[2])).PlayerControlState == PlayerState.AVIALABLETOSEAT)
                        {
                            this.ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            this.ActionControl.IsPlayerSitout = false;
                            this.PlayerControl_OnSeatHereClicked("SEATONTABLE", Convert.ToInt32(Param[2]));
                        }
                        break;
                        
                    case "SHUFFLECARDS":
                        // The sound is played on the main thread. The try/catch has to sit inside
                        // the lambda because it runs later, after this method has returned, so the
                        // outer catch cannot see its errors.
                        Device.BeginInvokeOnMainThread(()
                            =>
                        {
                            try
                            {
                                this.PlayGameTableSound("CARDSHUFF");
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error SHUFFLECARDS " + ex.Message.ToString());
                            }
                        });
                        break;
                        
                    case "SPLIPLAYERCHIP":
                        // The counter is increased before parsing, so it also counts commands
                        // whose fields then fail to parse. Field 2 is the key and field 1 is the
                        // amount, the reverse of SIDEPOT. float.Parse uses the current thread
                        // culture.
                        SplitPotCount++;
                        try
                        {
                            if (this.splitPotList.ContainsKey(int.Parse(Param[2])))
                            {
                                this.splitPotList[int.Parse(Param[2])] = float.Parse(Param[1]);
                            }
                            else
                            {
                                this.splitPotList.Add(int.Parse(Param[2]), float.Parse(Param[1]));
                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnSetTableCommandeAction SPLIPLAYERCHIP " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                        
                    case "MOVESIDEPOT":
                        // Upsert: a repeated key replaces the earlier value instead of throwing on
                        // Add. For example, "3","2" followed by "3","4" leaves key 3 holding 4.
                        if (this.moveSidePotArray.ContainsKey(Convert.ToInt32(Param[1])))
                        {
                            this.moveSidePotArray[int.Parse(Param[1])] = Convert.ToInt32(Param[2]);
                        }
                        else
                        {
                            this.moveSidePotArray.Add(int.Parse(Param[1]), Convert.ToInt32(Param[2]));
                        }

                        break;
                        
                    case "SIDEPOT":
                        // Field 1 is the pot number and field 2 its amount. For example,
                        // "1","250.5" stores 250.5 under pot 1, and a later SIDEPOT for pot 1
                        // replaces it.
                        var potno = int.Parse(Param[1]);
                        var potValue = float.Parse(Param[2]);
                        if (this.sidePotArray.ContainsKey(potno))
                        {
                            this.sidePotArray[potno] = potValue;
                        }
                        else
                        {
                            this.sidePotArray.Add(potno, potValue);

                        }
                        break;
                        
                    case "CLOSETABLE":
                        // Both close commands take the same exit path with the same argument.
                        OnExitTable(true);
                        break;
                        
                    case "CLOSETBL":
                        OnExitTable(true);
                        break;
                        
                    case "MESSAGECST":
                        // Shown only while a table is open and popups are not turned off in
                        // settings. The toast uses the same -160 offset as the other table alerts.
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.CustomeTableAlert(Param[1], -160);
                        }
                        break;
                        
                    case "DEALERBTN":
                        // Ignored until dealer coordinates are loaded, so a dealer command that
                        // comes too early places no chip.
                        if (PlayerDealerCoordinate.Count > 0)
                        {
                            SetDealerChip(Convert.ToInt32(Param[1]));
                        }
                        break;
                        
                    case "EMOJI":
                        if (!SettingsImplementationChanges.DisableEmoticons)
                        {
                            // When fields 2 and 4 hold the same number, the emoji goes to that
                            // seat's player control. Otherwise it is played as another player's
                            // emoji, with its own try/catch so a playback error is only logged.
                            if (Convert.ToInt32(Param[2]) == Convert.ToInt32(Param[4]))
                            {
                                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(Param[2]), "EMOJI", Param);
                            }
                            else
                            {
                                try
                                {
                                    PlayOtherPlayerEmoji(Param);
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error CMD EMOJI " + ex.Message.ToString() + ex.StackTrace);
                                }
                            }
                        }
                        break;
                        
                    case "CLEARTABLE":
                        // Order kept as written: the table is cleared first, and then the
                        // follow-up clear action runs.
                        OnClearTableAction();
                        OnSetClearTableAction();
                        break;
                        
                    case "StopRec":
                        // Sends a tab-separated line ending in a newline, with field 1 as the
                        // first value. The send is not awaited.
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("SOUNDCHAT\t{0}\t{1}\n", Param[1], "Alex"));
                        break;
                        
                    case "TABLEINFOWATCHER":
                        {
                            // The list is cleared in place and then handed to the watchers view.
                            tableWatcherList.Clear();
                            // The loop skips index 0 and the last element, so details
                            // "CMD","A|u1","B|u2","x" add A and B only. An entry without a '|'
                            // throws on strInfo[1], and the outer catch then ends the loop with
                            // the list only partly filled.
                            for (var i = 1; i < Param.Count() - 1; i++)
                            {
                                var strInfo = Param[i].Split('|');
                                if (strInfo.Length > 0)
                                {
                                    tableWatcherList.Add(new TableWattcherinfo() { PlayerName = strInfo[0], PlayerImageURL = strInfo[1] });
                                }
                            }
                            ObjplayerWattchers.PlayerList = tableWatcherList;
                        }
                        break;
                        
                    case "TABLEINFOPLAYER":
                        {
                            // Unlike the watcher list, the old collection is emptied and replaced
                            // by a new instance, so anything still holding the old reference sees
                            // an empty list.
                            tablePlayerList?.Clear();
                            tablePlayerList = null;
                            tablePlayerList = new ObservableCollection<TableResult>();
                            for (var i = 1; i < Param.Count() - 1; i++)
                            {
                                var strInfo = Param[i].Split('~');
                                if (strInfo.Length > 0)
                                {
                                    tablePlayerList.Add(new TableResult() { PlayerName = strInfo[0], BuyIn = Convert.ToDouble(strInfo[1]), Winnings = Convert.ToDouble(strInfo[2]) });
                                }
                            }
                            break;
                        }

                    case "THISHAND":
                        ObjGameTablesViewModel.HandNumber = Convert.ToInt64(Param[1]);
                        break;
                        
                    case "RAKE":
                        this.currentHandRake = Convert.ToDouble(Param[1]);
                        break;
                        
                    case "WINNER":
                        {
                            // Shows the closed deck and discard stack again, then hides the action
                            // and pre-play controls. Seat 0 and a single empty argument are passed
                            // because these notifications are table-wide.
                            this.ObjGameTablesViewModel.IsClosedDeckVisible = true;
                            this.ObjGameTablesViewModel.IsStackDiscardedCardsVisible = true;
                            this.objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
                            this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });

                            break;
                        }

                    case "IS_BACK":
                    // Both names share one path. The player control for the seat in field 1 is
                    // marked back, and if it is the local seat, the standing-up flag is cleared.
                    case "BACK1":
                        this.objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(Param[1]), "PLAYERBACK", new[] { "true" });
                        if (this.ObjGameTablesViewModel.MySeatNo == Convert.ToInt32(Param[1]))
                        {
                            this.ObjGameTablesViewModel.isStandup = false;
                        }
                        break;
                        
                    case "IS_SITOUT":
                        // Sends the same PLAYERBACK notification with "false", so one player
                        // control message covers both back and sit-out.
                        this.objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(Param[1]), "PLAYERBACK", new[] { "false" });
                        break;

                    case "REBUYTHRESHOLDDONE":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.CustomeTableAlert("Rebuy will be done in next hand.", -160);
                        }
                        break;
                    case "REBUYPERIODEXPIRED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.CustomeTableAlert("Rebuy period is over.", -160);
                        }
                        break;
                        
                    case "REBUYCOUNT":
                        // Fields 1 and 2 are joined with a slash. For example, "2" and "5" give
                        // "2/5".
                        ObjGameTablesViewModel.RebuyCount = $"{Param[1]}/{Param[2]}";
                        break;
                        
                    case "REBUYPOPUP":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            // Only this exact English sentence is swapped for its translation, and
                            // any other rebuy text is shown unchanged.
                            if (Param[1].Contains("25 Secs of Break for the players to Rebuy."))
                            {
                                Param[1] = Param[1].Replace("25 Secs of Break for the players to Rebuy.", Convert.ToString(App.translateExtension.TranslateTextValue("25SecsBreakRebuy")));
                            }
                            CustomToast.CustomeTableAlert(Param[1], -160);
                        }
                        break;
                        
                    case "REBUYFAILED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.CustomeTableAlert(Param[1], -160);
                        }
                        break;
                        
                    case "TOURNAMENTFINISHED":
                        try
                        {
                            ObjGameTablesViewModel.TourenyWinnerName = Param[1].ToString();
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GameTable case TOURNAMENTFINISHED " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                        
                    case "GEOLOGOUT":
                        // Unlike the other table alerts, this one checks only that a table is
                        // open, not the popup setting.
                        if (ModCommon.IsGameTableOpen)
                        {
                            CustomToast.CustomeTableAlert("Players in close proximity cannot play at the same table", -160);
                        }
                        break;
                        
                    case "CLEARBREAK":
                        try
                        {
                            // Same hide call as HIDERELOADPANEL, with its own catch so a failed
                            // hide is logged under this command's name.
                            TableNotifier.HideNotificationControl();
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error CLEARBREAK - Hide TableNotifier " + ex.Message.ToString());
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The log message joins the command name directly to the exception message, so any
                // case that fails outside its own try is traced by name.
                ModCommon.TraceLog("Error OnSetTableCommandeAction CMD = " + e.command + ex.Message.ToString() + ex.StackTrace);
            }
            return Task.CompletedTask;
        }

    }
}
