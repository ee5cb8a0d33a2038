using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microcharts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using BraroDex.ControlTemplate;
using BraroDex.Enums;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using LanmeRen.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
		/// <summary>
		/// ModCommon.Istapped is a shared flag that drops any click arriving while another is being
		/// handled. It is cleared after the switch even on failure, because the catch swallows the
		/// exception. Nothing here is awaited, so the guard covers only synchronous work.
		/// </summary>
		private async void OnCustomActionBtnsClick(string ActionType, double SeatNo)
        {
            if (ModCommon.Istapped) return;
            ModCommon.Istapped = true;
            try
            {
                switch (ActionType)
                {
                    case "RESTARTTABLE":
                        if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                        {
                            // Socket commands are tab-separated fields ending in a newline.
                            ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("RESTARTTABLE\t{0}\t{1}\n", ObjGameTablesViewModel.tableid, ObjGameTablesViewModel.TableName));
                        }
                        break;
                    case "DISCARD":
                        ObjGameTablesViewModel.PlayerActionCommand.Execute("DISCARD");
                        break;
                    case "DECLARE":
                        // DECLARE is ignored until the declare popup exists.
                        if(ObjPlayerDeclarePopup != null)
                        {
                            ObjPlayerDeclarePopup.IsEnabledBtns = true;
                            ObjPlayerDeclarePopup.PopupMessage = App.translateExtension.TranslateTextValue("lblDeclaremsg");
                            ObjPlayerDeclarePopup.ShowDeclarePanel();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable OnCustomActionBtnsClick :" + ex.Message + ex.StackTrace);
            }
            ModCommon.Istapped = false;
        }
        

		/// <summary>
		/// Order matters here. The player-cards entry is removed from App.PlayerCardsList before
		/// ChangeTopHeader is sent, because header rows rebuild from that list when they receive
		/// the message.
		/// </summary>
		public async void OnExitTable(bool FromTable)
        {
            try
            {
                if(ObjGameTablesViewModel != null)
                {
					ObjGameTablesViewModel.isCloseApplication = true;
                    if(ObjPlayerCards != null)
                    {
                        ObjPlayerCards.HighLightCard = GameTableCard.DNTHIGHTLIGHT;
                    }
                    ObjGameTablesViewModel.IsGameTabActive = false;
                    objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new string[] { "0" });
                }
                if(ObjPlayerCards != null && App.PlayerCardsList.Contains(ObjPlayerCards))
                {
                    App.PlayerCardsList.Remove(ObjPlayerCards);
                }
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "ChangeTopHeader");
                if (ObjGameTablesViewModel.CobraSocketManager != null && ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                {
                    // Tells the table server this player left, including the seat held.
                    ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("LOGGEDOUTPLAYER\t{0}\t{1}\t{2}\t{3}\n", ObjGameTablesViewModel.GameID, ObjGameTablesViewModel.tableid, App.objMainUserViewModel.UserEmail, ObjGameTablesViewModel.MySeatNo));
                }
				// Only exits started from the table itself ask for this table's tab to be closed.
				if(FromTable)
				{
					MessagingCenter.Send<App,string>((App)Xamarin.Forms.Application.Current, "CloseTab", ObjGameTablesViewModel.tableid.ToString());
				}
                // The table socket is closed only for tournaments or when no seat is held
                // (MySeatNo below 1); otherwise it stays open.
                if (IsTourney || (ObjGameTablesViewModel.MySeatNo < 1))
                {
                    if(ObjGameTablesViewModel != null)
                    {
                        ObjGameTablesViewModel.CloseSocketConnection();
                    }
                }
                if(AppServices.DBSocketManager.IsConnected)
                {
                    // Requests fresh credit information after leaving.
                    AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnExitTable Catch Main " + ex.Message + ex.StackTrace);
				// On failure the table view is hidden instead, again only for exits started from
				// the table.
				if(FromTable)
				{
					MessagingCenter.Send<App,bool>((App)Xamarin.Forms.Application.Current, "ShowTableGameTable", false);
				}
			}
        }

		private async void OnChatPopupClick(object sender, EventArgs e)
        {
            try
            {
                // Does nothing unless a game table is open.
                if (ModCommon.IsGameTableOpen)
                {
                    // The sid is HistoryUniqueCode|UserId when a history code exists, otherwise
                    // the user id alone.
                    if (!string.IsNullOrEmpty(ObjGameTablesViewModel.HistoryUniqueCode))
                    {
                        ObjCobraHandHistoryPanel.ShowWinnerPanel("myaccount/DateWiseGameHistory.asp?sid=" + ObjGameTablesViewModel.HistoryUniqueCode + "|" + App.objMainUserViewModel.UserId.ToString());
                    }
                    else
                    {
                        ObjCobraHandHistoryPanel.ShowWinnerPanel("myaccount/DateWiseGameHistory.asp?sid=" + App.objMainUserViewModel.UserId.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnChatPopupClick " + ex.Message + ex.StackTrace);
            }
        }
        private async void OnShowHideHandDetails(object sender, EventArgs e)
        {
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    // Shows the previous hand when one is recorded (PrevHandId not 0), otherwise
                    // the current hand.
                    if(ObjGameTablesViewModel.PrevHandId != 0)
                    {
                        // The sid encrypts email|handId|11 random characters, so repeated requests
                        // for the same hand produce different values.
                        string SID = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail + "|" + ObjGameTablesViewModel.PrevHandId + "|" + GenerateRandomString(11));
                        ObjCobraHandDetailsPanel.ShowWinnerPanel("myaccount/cobraHH.asp?sid=" + SID);
                    }
                    else
                    {
                        string SID = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail + "|" + ObjGameTablesViewModel.ThisHandId + "|" + GenerateRandomString(11));
                        ObjCobraHandDetailsPanel.ShowWinnerPanel("myaccount/cobraHH.asp?sid=" + SID);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnChatPopupClick " + ex.Message + ex.StackTrace);
            }
        }

        public async void OnSetAllPlayerAction(string obj)
        {
            try
            {
                // Sends the command to seat 0 with a single empty argument.
                objBaseGameTable?.NotifyPlayerControl(0, obj, new string[] { "" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetAllPlayerAction " + ex.Message + ex.StackTrace);
            }
        }

        public async void OnSetActionButtons(string obj)
        {
            try
            {
                // Both buttons always receive the same ActionButtons value.
                BtnDiscard.ActionButtons = BtnDeclare.ActionButtons = obj;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetAllPlayerAction " + ex.Message + ex.StackTrace);
            }
        }

		/// <summary>
		/// Rotates the seats so that SeatNo takes the slot of the first PlayerPositionArray entry
		/// and the rest follow in order, wrapping around. Example: with array [1,2,3,4] and SeatNo
		/// 3, player 3 gets the coordinate of slot 1, player 4 slot 2, player 1 slot 3 and player 2
		/// slot 4.
		/// </summary>
		public async Task OnSetPlayerSeatControlAction(string ActionType, int SeatNo)
        {
            try
            {
                double firstPlayer = 0;
                var i = 0;
                // Rebuilt from scratch on every call, so each seat key is added only once.
                PlayerDealerCoordinate.Clear();
                Animation animation = new Animation();
                // If SeatNo is not in the array, this is -1. Every iteration then fails on the
                // lookup and is logged, leaving PlayerDealerCoordinate empty.
                var futureIndex = PlayerPositionArray.IndexOf(SeatNo);
                var prevIndex = PlayerPositionArray.IndexOf(-1);
                for (var l = 0; l < PlayerPositionArray.Count; l++)
                {
                    try
                    {
                        var prev = PlayerPositionArray[i];
                        // Entries outside 1 to 10 match no case. That position gets no coordinate,
                        // but the rotation still advances.
                        switch (PlayerPositionArray[futureIndex])
                        {
                            case 1:
                                var Pos1 = PlayerPositionArray[l];
                                // The first half resets the translation and the second half moves
                                // the control to its new coordinate. PlayerAnimation runs across
                                // the whole span.
                                animation.Add(0, 0.5, new Animation(v => Player1.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player1.SetLocation(TempPlayerDealerCoordinate[Pos1]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player1, v, 1), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(1, TempPlayerDealerCoordinate[Pos1]);
                                // If several seats report IsDealer, the last one handled wins.
                                if (Player1.OBJPlayerModel.IsDealer) DealerSeatNo = 1;
                                // Raised to the top of the z-order, so seats handled later end up
                                // above earlier ones.
                                PlayerControlSet.RaiseChild(Player1);
                                firstPlayer = 1;
                                break;
                            case 2:
                                var Pos2 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player2.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player2.SetLocation(TempPlayerDealerCoordinate[Pos2]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player2, v, 2), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(2, TempPlayerDealerCoordinate[Pos2]);
                                if (Player2.OBJPlayerModel.IsDealer) DealerSeatNo = 2;
                                PlayerControlSet.RaiseChild(Player2);
                                firstPlayer = 2;
                                break;
                            case 3:
                                var Pos3 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player3.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player3.SetLocation(TempPlayerDealerCoordinate[Pos3]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player3, v, 3), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(3, TempPlayerDealerCoordinate[Pos3]);
                                if (Player3.OBJPlayerModel.IsDealer) DealerSeatNo = 3;
                                PlayerControlSet.RaiseChild(Player3);
                                firstPlayer = 3;
                                break;
                            case 4:
                                var Pos4 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player4.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player4.SetLocation(TempPlayerDealerCoordinate[Pos4]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player4, v, 4), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(4, TempPlayerDealerCoordinate[Pos4]);
                                if (Player4.OBJPlayerModel.IsDealer) DealerSeatNo = 4;
                                PlayerControlSet.RaiseChild(Player4);
                                firstPlayer = 4;
                                break;
                            case 5:
                                var Pos5 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player5.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player5.SetLocation(TempPlayerDealerCoordinate[Pos5]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player5, v, 5), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(5, TempPlayerDealerCoordinate[Pos5]);
                                if (Player5.OBJPlayerModel.IsDealer) DealerSeatNo = 5;
                                PlayerControlSet.RaiseChild(Player5);
                                firstPlayer = 5;
                                break;
                            case 6:
                                var Pos6 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player6.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player6.SetLocation(TempPlayerDealerCoordinate[Pos6]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player6, v, 6), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(6, TempPlayerDealerCoordinate[Pos6]);
                                if (Player6.OBJPlayerModel.IsDealer) DealerSeatNo = 6;
                                PlayerControlSet.RaiseChild(Player6);
                                firstPlayer = 6;
                                break;
                            case 7:
                                var Pos7 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player7.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player7.SetLocation(TempPlayerDealerCoordinate[Pos7]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player7, v, 7), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(7, TempPlayerDealerCoordinate[Pos7]);
                                if (Player7.OBJPlayerModel.IsDealer) DealerSeatNo = 7;
                                PlayerControlSet.RaiseChild(Player7);
                                firstPlayer = 7;
                                break;
                            case 8:
                                var Pos8 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player8.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player8.SetLocation(TempPlayerDealerCoordinate[Pos8]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player8, v, 8), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(8, TempPlayerDealerCoordinate[Pos8]);
                                if (Player8.OBJPlayerModel.IsDealer) DealerSeatNo = 8;
                                PlayerControlSet.RaiseChild(Player8);
                                firstPlayer = 8;
                                break;
                            case 9:
                                var Pos9 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player9.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player9.SetLocation(TempPlayerDealerCoordinate[Pos9]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player9, v, 9), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(9, TempPlayerDealerCoordinate[Pos9]);
                                if (Player9.OBJPlayerModel.IsDealer) DealerSeatNo = 9;
                                PlayerControlSet.RaiseChild(Player9);
                                firstPlayer = 9;
                                break;
                            case 10:
                                var Pos10 = PlayerPositionArray[l];
                                animation.Add(0, 0.5, new Animation(v => Player10.TranslateTo(0, 0, 250, Easing.Linear), start: 0, end: 1));
                                animation.Add(0.5, 1.0, new Animation(v => Player10.SetLocation(TempPlayerDealerCoordinate[Pos10]), start: 0, end: 1));
                                animation.Add(0, 1.0, new Animation(v => PlayerAnimation(ref Player10, v, 10), start: 0, end: 1));
                                PlayerDealerCoordinate.Add(10, TempPlayerDealerCoordinate[Pos10]);
                                if (Player10.OBJPlayerModel.IsDealer) DealerSeatNo = 10;
                                PlayerControlSet.RaiseChild(Player10);
                                firstPlayer = 10;
                                break;
                        }
                        i++;
                        // futureIndex wraps to 0 past the end of the array, while l always indexes
                        // the target slot.
                        futureIndex++;
                        if (futureIndex >= PlayerPositionArray.Count)
                        {
                            futureIndex = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error OnSetPlayerSeatControlAction1 " + ex.Message + ex.StackTrace);
                    }
                }
                IsBack = false;
                // Runs once, since the repeat callback returns false. Committing under the same
                // name again replaces a rotation that is still running.
                animation.Commit(this, "SEATCONTROLANIMATION", 300, 70, Easing.CubicInOut, new Action<double, bool>((v, c) =>
                {
                    if ((int)firstPlayer != 0)
                    {
                    }
                }), () => false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetPlayerSeatControlAction " + ex.Message + ex.StackTrace);
            }
        }
    }
}
