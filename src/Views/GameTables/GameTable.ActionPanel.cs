/*
 * Turns the local player's table controls into server traffic and on-screen changes. Action panel
 * button events become tab-separated, newline-terminated commands sent through the view model's
 * socket client, and the panel type is then reset from sit-out and seat state. The file also opens
 * the credit popup, applies per-seat colour notes, animates the dealer button and menu, gates
 * sound effects, picks bet, raise or all-in labels for the bet bar, and shows or hides overlay
 * views. Shared state lives on objGameTablesViewModel, chiefly MySeatNo, tableid, the blinds and
 * GameID, and most methods log exceptions through ModCommon.TraceLog instead of letting them
 * escape.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Work;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.CocossharpGameTable.Events;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.CommanPages;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.GameTables.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Maps a panel button key in ActionType to one action: each case sends its command or
        /// changes the UI, then the common tail after the switch resets the panel type. ActionValue
        /// is not read by any case shown here.
        /// </summary>
        private void ActionControl_OnButtonClickEvent(string ActionType, double ActionValue)
        {
            try
            {
                switch (ActionType)
                {
                    // SITBACK goes through objBaseGameTable rather than the socket, with seat 0
                    // and a one-element empty-string argument array, and it leaves the panel on
                    // IAMBACKPANEL because the tail below skips this action.
                    case "SITBACK":
                        objBaseGameTable?.NotifyPlayerControl(0, "SITBACK", new string[] { "" });
                        objGameTablesViewModel.isStandup = false;
                        ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                        break;
                    case "STANDUP":
                        // isStandup is set right after the send, without waiting for any reply
                        // from the server.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("STANDUPWATCHER\t{0}\n", App.objMainUserViewModel.UserEmail));
                        objGameTablesViewModel.isStandup = true;
                        break;
                    case "UNJOINWAITLIST":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNJOINWAIT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                        break;
                    case "JOINWAITLIST":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("JOINWAIT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                        break;
                    case "SHOW":
                        // The second field is ShowMuckOtherUserName as it stands when the button
                        // is pressed; MUCK below uses it the same way.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("SHOWCARDS\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ShowMuckOtherUserName));
                        break;
                    case "MUCK":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("MUCKCARDS\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ShowMuckOtherUserName));
                        break;
                    case "ACCEPT":
                        // The run-it-twice replies carry no user or table fields; string.Format
                        // with no arguments just returns the literal.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RUNITTWICEACCEPT\n"));
                        break;
                    case "REJECT":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RUNITTWICEREJECT\n"));
                        break;
                    case "BACK":
                        try
                        {
                            // Only a seated player (MySeatNo above 0) can come back; for a watcher
                            // this case does nothing.
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                // In cash games the seat's credit must be strictly above the big
                                // blind: with BigBlind 2, a credit of 2 fails and shows the
                                // out-of-chips toast, while 2.5 passes. Tournaments skip both the
                                // check and the toast.
                                if (GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit > objGameTablesViewModel.BigBlind || IsTourney)
                                {
                                    if (IsGpsRestrictedTable)
                                    {
                                        // On GPS-restricted tables the device location must be on
                                        // before BACK is sent; the result is also cached in
                                        // IsDeviceGPSIsEnable.
                                        var locationHelper = DependencyService.Get<IGPSPermission>();

                                        IsDeviceGPSIsEnable = locationHelper.IsLocationEnabled();

                                        if (!IsDeviceGPSIsEnable)
                                        {
                                            // The GPS popup is pushed without awaiting, and no
                                            // BACK command is sent in this branch.
                                            PopupNavigation.PushAsync(new GPSPopup(false, false));
                                        }
                                        else
                                        {
                                            string objcomm = string.Format("BACK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                                            if (!string.IsNullOrWhiteSpace(objcomm))
                                            {
                                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(objcomm);
                                            }

                                            // The back state is cleared locally right after
                                            // sending, without waiting for the server to confirm.
                                            OnBackStateChanged(false);
                                        }
                                    }
                                    else
                                    {
                                        string objcomm = string.Format("BACK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                                        if (!string.IsNullOrWhiteSpace(objcomm))
                                        {
                                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(objcomm);
                                        }

                                        OnBackStateChanged(false);
                                    }
                                }
                                else
                                {
                                    if (!IsTourney)
                                    {
                                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgOutofChips"));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception in the BACK branch is logged here, so the panel reset
                            // after the switch still runs.
                            ModCommon.TraceLog($"GameTable OnIamBackClicked1() {ex.Message} {ex.StackTrace}");

                        }
                        break;
                    case "POSTBB":
                        // The amount is BigBlind on NL tables and SmallBlind otherwise: at 1/2
                        // blinds, NL posts 2 and other stake types post 1. BigBlindCount counts
                        // each post.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("POSTBIGBLIND\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, (objTable.StakeType == "NL") ? objGameTablesViewModel.BigBlind : objGameTablesViewModel.SmallBlind));
                        objGameTablesViewModel.BigBlindCount++;
                        break;
                    case "POSTSB":
                    // POSTSB, POSTMBBB and POSTMSBB fall through to one POSTSMALLBLIND command.
                    // The amount rule is the same as for POSTBB, so NL posts BigBlind here too,
                    // and each post adds one to SmallBlindCount.
                    case "POSTMBBB":
                    case "POSTMSBB":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("POSTSMALLBLIND\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, (objTable.StakeType == "NL") ? objGameTablesViewModel.BigBlind : objGameTablesViewModel.SmallBlind));
                        objGameTablesViewModel.SmallBlindCount++;
                        break;
                    case "SITOUT":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("SITOUT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                        // The long bottom toast uses the translated TMsgSitOutNextHand text.
                        CustomToast.LongMessageBottom(App.translateExtension.TranslateTextValue("TMsgSitOutNextHand"));
                        break;
                    case "INVITEFRIEND":
                        // The invitation goes out through DBSocketManager instead of the table
                        // socket and is not awaited; the message joins the sender's email, table
                        // name, game type and blinds with '|' separators.
                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("BROADCASTINVITATION\t{0}\t{1}\n", App.objMainUserViewModel.SkinID, App.objMainUserViewModel.UserEmail + " invites you to join him at |" + objGameTablesViewModel.TableName + " | " + objGameTablesViewModel.ShowGameType + " " + objGameTablesViewModel.Blinds));
                        ActionControl.OnDisableInviteFriendPanel(true);
                        break;

                    default:
                        break;
                }

                // The panel type is read after the case has run. For SITBACK, or when the panel is
                // now SITBACKPANEL or INVITEFRIENDPANEL, it is left as is. Otherwise a seated
                // player who is sat out gets OUTPANEL, and everyone else gets INPANEL.
                if (ActionType != "SITBACK" && ActionControl.ControlPNLType != GameActionPanel.SITBACKPANEL && ActionControl.ControlPNLType != GameActionPanel.INVITEFRIENDPANEL)
                {
                    ActionControl.ControlPNLType = (ActionControl.IsPlayerSitout && objGameTablesViewModel.MySeatNo > 0) ? GameActionPanel.OUTPANEL : GameActionPanel.INPANEL;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error ActionControl_OnButtonClickEvent Command = {ActionType} ,Msg={ex.Message.ToString()} ,StackTrace={ex.StackTrace} ");
            }
        }

        /// <summary>
        /// Opens at most one credit form at a time and returns at once while the current one
        /// reports IsPageOpen. It only opens while the game table is open; timeToWait goes to the
        /// form and its commands are routed to All_PopupCommand.
        /// </summary>
        public void OpenCreditPopup(AskCreditData CreditData, bool IsShow, int timeToWait)
        {
            if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
            {
                return;
            }
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    ObjTableCreditForm = new CreditForm(timeToWait);
                    // IsPageOpen is set before the push, so a call that arrives while the push is
                    // still pending returns early.
                    ObjTableCreditForm.IsPageOpen = true;
                    ObjTableCreditForm.PopupCommand += delegate (string[] obj) { return All_PopupCommand(obj); };
                    ObjTableCreditForm.IsShowSeatButton(IsShow);
                    ObjTableCreditForm.IsSeated = objGameTablesViewModel.MySeatNo > 0;
                    ObjTableCreditForm.ObjCreditBox = CreditData;
                    // The push is not awaited, so an exception raised later by the popup is not
                    // caught by this try block.
                    PopupNavigation.Instance.PushAsync(ObjTableCreditForm);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OpenCreditPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// ObjColorData is read as seat number, hex colour and player id. The note is applied only
        /// if the seat still holds that player id, so it is dropped when the seat now holds someone
        /// else. A bad number or a short array ends in the catch.
        /// </summary>
        public void SetColorCode(string[] ObjColorData)
        {
            try
            {
                int SeatNo = Convert.ToInt32(ObjColorData[0]);
                string strcolor = ObjColorData[1].ToString();
                int PlayerId = Convert.ToInt32(ObjColorData[2]);
                if (GetPlayerComponent(SeatNo).PlayerId == PlayerId)
                {
                    // An empty colour clears the note to transparent and restores the default
                    // name_chips.png background.
                    if (strcolor != "")
                    {
                        GetPlayerComponent(SeatNo).PlayerColorNote = Xamarin.Forms.Color.FromHex(strcolor);
                        GetPlayerComponent(SeatNo).PlayerColorNoteSource = ModCommon.GetColorImageBG(strcolor, "NGT");
                    }
                    else
                    {
                        GetPlayerComponent(SeatNo).PlayerColorNote = Xamarin.Forms.Color.Transparent;
                        GetPlayerComponent(SeatNo).PlayerColorNoteSource = "name_chips.png";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetColorCode " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Animates the dealer button from its current translation to the stored coordinates for
        /// the seat over 300 ms, in 16 ms frames with SinOut easing. The returned task is already
        /// complete, so callers don't wait for the move.
        /// </summary>
        public Task SetDealerChip(int PlayerSeatNo)
        {
            try
            {
                Animation animation = new Animation();
                PlayerChipCoOrdinates objPoints = PlayerDealerCoordinate[PlayerSeatNo];

                animation.Add(0, 1, new Animation((v) => DealerBtn.TranslationX = v, DealerBtn.TranslationX, objPoints.X));
                animation.Add(0, 1, new Animation((v) => DealerBtn.TranslationY = v, DealerBtn.TranslationY, objPoints.Y));
                animation.Commit(DealerBtn, "MoveDealerBtn", 16, 300, Easing.SinOut, null, () => false);

            }
            catch (Exception)
            {
                // If the lookup or animation setup throws, the same call is retried after 2
                // seconds, and keeps retrying for as long as it fails. The retry runs on a
                // ContinueWith continuation, not awaited.
                Task.Delay(2000).ContinueWith(t => SetDealerChip(PlayerSeatNo));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the player menu and hides the slider image, or the reverse. Each change is a
        /// one-frame animation (length 1, rate 1) whose callback just sets IsVisible, with a
        /// different animation name for each direction.
        /// </summary>
        public void ShowMenuControl(bool Show)
        {
            try
            {
                if (Show)
                {
                    PlayerMenuControl.Animate("MenuControlVisible", new Animation((v) => PlayerMenuControl.IsVisible = true, 0, 1), 1, 1, Easing.Linear, null, () => false);
                    imgSlider.Animate("SliderButtonVisible", new Animation((v) => imgSlider.IsVisible = false, 0, 1), 1, 1, Easing.Linear, null, () => false);
                }
                else
                {
                    PlayerMenuControl.Animate("MenuControlVisible1", new Animation((v) => PlayerMenuControl.IsVisible = false, 0, 1), 1, 1, Easing.Linear, null, () => false);
                    imgSlider.Animate("SliderButtonVisible1", new Animation((v) => imgSlider.IsVisible = true, 0, 1), 1, 1, Easing.Linear, null, () => false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowMenuControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Plays the effect only when the app is not closing, game sound is not muted, the game
        /// table is open and its tab is active. Otherwise the call does nothing, and it always
        /// returns a completed task.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            try
            {
                if (!objGameTablesViewModel.isCloseApplication && !SettingsImplementationChanges.IsMuteGameSound && ModCommon.IsGameTableOpen && objGameTablesViewModel.IsGameTabActive)
                {
                    AnimationCLS.PlayGameSoundEffect(SoundName);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayGameTableSound " + ex.Message.ToString() + ex.StackTrace);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on each bet bar change: it first updates the pre/post action buttons with the
        /// value, then picks bet/raise or all-in labels and whether the all-in button shows.
        /// </summary>
        private void BetBar_OnBetbarValueChange(string ActionType, float val)
        {
            try
            {
                PlayerPREPOSTActionButton.BetBar_UpdateButtonValue(ActionType, val);

                if (DisplayAllMaxButton(val) == "ALLIN")
                {

                    // For these ten GameID values, reaching the maximum shows all-in only when the
                    // pot is larger than the seat's credit. With pot 50 and credit 80 the labels
                    // stay Bet/Raise; with pot 100 and credit 80 they switch to all-in. Other
                    // games show all-in whenever the maximum is reached.
                    if (objGameTablesViewModel.GameID == "2" || objGameTablesViewModel.GameID == "14" || objGameTablesViewModel.GameID == "18" || objGameTablesViewModel.GameID == "19" || objGameTablesViewModel.GameID == "23" || objGameTablesViewModel.GameID == "24" || objGameTablesViewModel.GameID == "25" || objGameTablesViewModel.GameID == "26" || objGameTablesViewModel.GameID == "3" || objGameTablesViewModel.GameID == "6")
                    {
                        if (objGameTablesViewModel.PotValue <= GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit)
                        {
                            BetBar.AllINButtonDisplay = GameActionPanel.HIDEPANEL;
                            PlayerPREPOSTActionButton.AssignBetValue(val, "Bet");
                            PlayerPREPOSTActionButton.AssignRaiseValue(val, "Raise");
                        }
                        else
                        {
                            BetBar.AllINButtonDisplay = GameActionPanel.ALLINBUTTONSHOW;
                            PlayerPREPOSTActionButton.AssignBetValue(val, "ALL IN");
                            PlayerPREPOSTActionButton.AssignRaiseValue(val, "All IN");
                        }
                    }
                    else
                    {
                        BetBar.AllINButtonDisplay = GameActionPanel.ALLINBUTTONSHOW;
                        PlayerPREPOSTActionButton.AssignBetValue(val, "ALL IN");
                        PlayerPREPOSTActionButton.AssignRaiseValue(val, "All IN");
                    }
                }
                else
                {
                    BetBar.AllINButtonDisplay = GameActionPanel.HIDEPANEL;
                    PlayerPREPOSTActionButton.AssignBetValue(val, "Bet");
                    PlayerPREPOSTActionButton.AssignRaiseValue(val, "Raise");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BetBar_OnBetbarValueChange " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns "ALLIN" when currentValue and TempMaxValue round to the same whole number, and
        /// an empty string otherwise or on error. Math.Round rounds midpoints to even: 99.6 and
        /// 100.5 both give 100 and match a maximum of 100, while 99.4 gives 99 and does not.
        /// </summary>
        public string DisplayAllMaxButton(double currentValue)
        {
            string Status = "";
            try
            {
                if (Math.Round(currentValue).Equals(Math.Round(TempMaxValue)))
                {
                    Status = "ALLIN";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DisplayAllMaxButton " + ex.Message.ToString() + ex.StackTrace);
            }
            return Status;
        }

        /// <summary>
        /// Sends MYAVATAR with the user id and seat number, only when the player is seated. The
        /// command carries no avatar value.
        /// </summary>
        public void ChangePlayerProfile(string Avatar)
        {
            try
            {
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    string cmd = string.Format("MYAVATAR\t{0}\t{1}\n", App.objMainUserViewModel.UserId, objGameTablesViewModel.MySeatNo);
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(cmd);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangePlayerProfile " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reports the logout with game id, table id, email and current seat. The only guard is
        /// that SendCommand is not null, so it is also sent when MySeatNo is not positive.
        /// </summary>
        public void SendLogout()
        {
            try
            {
                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGGEDOUTPLAYER\t{0}\t{1}\t{2}\t{3}\n", objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, App.objMainUserViewModel.UserEmail, objGameTablesViewModel.MySeatNo));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendLogout " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Because this is async void, the awaited modal pop is wrapped in the try so its
        /// exceptions are logged rather than lost. The topmost modal is closed first, then the
        /// close-table view gets the message and is made visible.
        /// </summary>
        private async void OnReloadTable(string Message)
        {
            try
            {
                if (Navigation.ModalStack.Count > 0)
                {
                    await Navigation.PopModalAsync();
                }

                ObjCloseGameTableView.UpdateCloseTableStatus(Message);
                ObjCloseGameTableView.Animate("SHOWCloseGameTableView", new Animation((v) => ObjCloseGameTableView.IsVisible = true, 0, 1), 1, 1, null, null, () => false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnReloadTable" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Showing is skipped when the view is already visible, but hiding always runs. Exceptions
        /// are swallowed without logging, and a completed task is always returned.
        /// </summary>
        public Task ShowNoInternetView(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    if (!NoInterNetConnectionView.IsVisible)
                    {
                        NoInterNetConnectionView.Animate("SHOWNoInterNetConnectionView", new Animation((v) => NoInterNetConnectionView.IsVisible = true, 0, 1), 1, 1, null, null, () => false);
                    }
                }
                else
                {
                    NoInterNetConnectionView.Animate("HIDENoInterNetConnectionView", new Animation((v) => NoInterNetConnectionView.IsVisible = false, 0, 1), 1, 1, null, null, () => false);
                }
            }
            catch (Exception)
            {

            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Works the same way as the no-internet view, for the location loader overlay: show only
        /// if hidden, always hide, and swallow errors silently.
        /// </summary>
        public Task ShowGpsLodderView(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    if (!GettingLocatioLodderView.IsVisible)
                    {
                        GettingLocatioLodderView.Animate("SHOWGpsLodderView", new Animation((v) => GettingLocatioLodderView.IsVisible = true, 0, 1), 1, 1, null, null, () => false);
                    }
                }
                else
                {
                    GettingLocatioLodderView.Animate("HIDEGpsLodderView", new Animation((v) => GettingLocatioLodderView.IsVisible = false, 0, 1), 1, 1, null, null, () => false);
                }
            }
            catch (Exception)
            {

            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Passes the watcher flag straight to the player menu control, which decides how the menu
        /// changes for tournament watchers.
        /// </summary>
        public void IsShowTournamentWatcher(bool IsWatcher)
        {
            try
            {
                PlayerMenuControl.IsTournamentWatcher(IsWatcher);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - IsShowTournamentWatcher" + ex.Message.ToString() + ex.StackTrace);
            }

        }

        /// <summary>
        /// When a sponsor logo exists, only iOS is set to a fixed 246 by 100, and other platforms
        /// keep their current size. Without a logo, 558 by 131 pixels are converted to
        /// device-independent units for width and height.
        /// </summary>
        public void SetDefaultSponserSize(bool Exists)
        {
            try
            {
                if (Exists)
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        SponserLogo.WidthRequest = 246;
                        SponserLogo.HeightRequest = 100;
                    }
                }
                else
                {
                    SponserLogo.WidthRequest = App.ConvertWidthPixelsToDp(558);
                    SponserLogo.HeightRequest = App.ConvertHeightPixelsToDp(131);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - SetDefaultSponserSize" + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
