/*
 * Rearranges the table's seat controls into a rotated order and handles taps on a seat.
 * OnSetPlayerSeatControlAction walks PlayerPositionArray starting at the local player's entry,
 * pairs each seat control with a target position, and packs every move into one composite
 * animation whose completion hands off to OnCompleteSeatControlAnimation. As a side effect it
 * rebuilds PlayerDealerCoordinate and may update DealerSeatNo, so code reading those values should
 * run after it. PlayerControl_OnSeatHereClicked either reserves a seat over the socket for an
 * unseated user or opens a profile popup for a seated user or an admin. Both methods log
 * exceptions through ModCommon.TraceLog instead of letting them escape.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Lottie.Forms;
using BraroDex.ApiCallings.GameTableApiCallings;
using BraroDex.BackEnd;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Runtime.CompilerServices;
using BraroDex.Controls;
using BraroDex.Controls.Emojis;
using BraroDex.Controls.ProfileBox;
using BraroDex.Controls.TimerControl;
using Device = Xamarin.Forms.Device;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds and commits one animation that rotates the seat controls so the control for the
        /// local player's seat moves to the position stored first in PlayerPositionArray, and the
        /// others follow in array order with wrap-around. Trace with PlayerPositionArray =
        /// [1,2,3,4] and MySeatNo = 3: ii starts at 2, so Player3 goes to position 1, Player4 to 2,
        /// Player1 (after wrapping) to 3 and Player2 to 4.
        /// </summary>
        private async Task OnSetPlayerSeatControlAction()
        {
            try
            {
                // Cleared first because the loop re-adds one entry per seat control on every call.
                PlayerDealerCoordinate.Clear();

                Animation animation = new Animation();
                // Start index for the walk: the index of the local player's seat number in the
                // array. A user with no seat (negative MySeatNo) starts at 0, which leaves the
                // order unrotated.
                int ii = ObjGameTablesViewModel.MySeatNo >= 0 ? PlayerPositionArray.IndexOf(ObjGameTablesViewModel.MySeatNo) : 0;

                int firstPlayerPos = PlayerPositionArray.IndexOf(-1);
                int count = 0;
                // Ends up holding the control number from the last switch case that ran, and that
                // value is what the completion callback receives.
                double firstPlayer = 0;

                // i picks the target position (PlayerPositionArray[i]) while ii picks which
                // control moves there. They advance together, so ii stays a fixed offset from i
                // modulo Count.
                for (int i = 0; i < PlayerPositionArray.Count; i++)
                {
                    // Each iteration has its own try, so a failure for one seat is logged and the
                    // loop goes on. Because count and ii are advanced inside this try, an
                    // exception leaves them unchanged, and the next iteration reuses the same
                    // control.
                    try
                    {
                        // The entry at count is read only for its bounds check. An out-of-range
                        // index throws into the catch below before any animation is added.
                        var _ = PlayerPositionArray[count];
                        // The value at ii is a seat number from 1 to 10 that selects the Player
                        // control to move. Any other value matches no case, so only the counters
                        // advance.
                        switch (PlayerPositionArray[ii])
                        {
                            case 1:
                                // Copied into a local so each lambda keeps this iteration's
                                // position. A for-loop variable is shared across iterations, so
                                // capturing i directly would make every lambda see its later
                                // value.
                                int Pos1 = PlayerPositionArray[i];
                                // Over the first half of the composite timeline the control is
                                // sent back to zero translation with a 250 ms TranslateTo. The
                                // seat rearrangement runs over the second half, and the
                                // recognisation callback spans the whole timeline.
                                animation.Add(0, 0.5, new Animation(v => Player1.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement1(Pos1), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation1(Pos1), 0, 1));
                                // Keyed by control number and valued by the coordinate stored for
                                // the target position, so a later lookup by control number gets
                                // the coordinate of the place that control moves to.
                                PlayerDealerCoordinate.Add(1, TempPlayerDealerCoordinate[Pos1]);
                                // Overwritten only when this control's player is the dealer. If no
                                // player is the dealer, DealerSeatNo keeps its previous value.
                                DealerSeatNo = Player1.OBJPlayerModel.IsDealer ? 1 : DealerSeatNo;
                                // RaiseChild moves the control to the end of PlayerControlSet's
                                // children, so it draws above the controls handled before it.
                                PlayerControlSet.RaiseChild(Player1);
                                firstPlayer = 1;
                                break;

                            // Cases 2 to 10 repeat case 1, each with its own Player control,
                            // ChangeSeatArrangement and ForAddingRecognisation methods, and
                            // dictionary key.
                            case 2:
                                int Pos2 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player2.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement2(Pos2), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation2(Pos2), 0, 1));
                                PlayerDealerCoordinate.Add(2, TempPlayerDealerCoordinate[Pos2]);
                                DealerSeatNo = Player2.OBJPlayerModel.IsDealer ? 2 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player2);
                                firstPlayer = 2;
                                break;

                            case 3:
                                int Pos3 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player3.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement3(Pos3), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation3(Pos3), 0, 1));
                                PlayerDealerCoordinate.Add(3, TempPlayerDealerCoordinate[Pos3]);
                                DealerSeatNo = Player3.OBJPlayerModel.IsDealer ? 3 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player3);
                                firstPlayer = 3;
                                break;

                            case 4:
                                int Pos4 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player4.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement4(Pos4), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation4(Pos4), 0, 1));
                                PlayerDealerCoordinate.Add(4, TempPlayerDealerCoordinate[Pos4]);
                                DealerSeatNo = Player4.OBJPlayerModel.IsDealer ? 4 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player4);
                                firstPlayer = 4;
                                break;

                            case 5:
                                int Pos5 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player5.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement5(Pos5), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation5(Pos5), 0, 1));
                                PlayerDealerCoordinate.Add(5, TempPlayerDealerCoordinate[Pos5]);
                                DealerSeatNo = Player5.OBJPlayerModel.IsDealer ? 5 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player5);
                                firstPlayer = 5;
                                break;

                            case 6:
                                int Pos6 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player6.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement6(Pos6), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation6(Pos6), 0, 1));
                                PlayerDealerCoordinate.Add(6, TempPlayerDealerCoordinate[Pos6]);
                                DealerSeatNo = Player6.OBJPlayerModel.IsDealer ? 6 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player6);
                                firstPlayer = 6;
                                break;

                            case 7:
                                int Pos7 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player7.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement7(Pos7), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation7(Pos7), 0, 1));
                                PlayerDealerCoordinate.Add(7, TempPlayerDealerCoordinate[Pos7]);
                                DealerSeatNo = Player7.OBJPlayerModel.IsDealer ? 7 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player7);
                                firstPlayer = 7;
                                break;

                            case 8:
                                int Pos8 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player8.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement8(Pos8), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation8(Pos8), 0, 1));
                                PlayerDealerCoordinate.Add(8, TempPlayerDealerCoordinate[Pos8]);
                                DealerSeatNo = Player8.OBJPlayerModel.IsDealer ? 8 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player8);
                                firstPlayer = 8;
                                break;

                            case 9:
                                int Pos9 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player9.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement9(Pos9), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation9(Pos9), 0, 1));
                                PlayerDealerCoordinate.Add(9, TempPlayerDealerCoordinate[Pos9]);
                                DealerSeatNo = Player9.OBJPlayerModel.IsDealer ? 9 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player9);
                                firstPlayer = 9;
                                break;

                            case 10:
                                int Pos10 = PlayerPositionArray[i];
                                animation.Add(0, 0.5, new Animation(v => Player10.TranslateTo(0, 0, 250), 0, 1));
                                animation.Add(0.5, 1, new Animation(v => ChangeSeatArrangement10(Pos10), 0, 1));
                                animation.Add(0, 1, new Animation(v => ForAddingRecognisation10(Pos10), 0, 1));
                                PlayerDealerCoordinate.Add(10, TempPlayerDealerCoordinate[Pos10]);
                                DealerSeatNo = Player10.OBJPlayerModel.IsDealer ? 10 : DealerSeatNo;
                                PlayerControlSet.RaiseChild(Player10);
                                firstPlayer = 10;
                                break;
                        }
                        count++;
                        ii++;
                        // Wrapping ii back to 0 after the last index lets the walk, which starts
                        // at the local player's entry, also cover the entries before it.
                        if (ii >= PlayerPositionArray.Count)
                            ii = 0;
                    }

                    catch (Exception e)
                    {
                        ModCommon.TraceLog("Error OnSetPlayerSeatControlAction1 " + e.Message + e.StackTrace);
                    }
                }

                IsBack = false;

                // Runs the composite under the name SEATCONTROLANIMATION, with a rate argument of
                // 300 and a length of 70 in milliseconds. The repeat callback returns false, so it
                // plays once. The finished callback then calls OnCompleteSeatControlAnimation with
                // the last control number and false.
                animation.Commit(this, "SEATCONTROLANIMATION", 300, 70, Easing.CubicInOut, (v, c) =>
                {
                    OnCompleteSeatControlAnimation(firstPlayer, false);
                }, () => false);
            }
            catch (Exception e1)
            {
                ModCommon.TraceLog("Error GameTable - OnSetPlayerSeatControlAction " + e1.Message + e1.StackTrace);
            }
        }

        /// <summary>
        /// Handles a tap on a seat control. An unseated non-admin can only reserve a seat, through
        /// SEATONTABLE. A seated user or an admin gets a profile popup through EMOJIBOX. Any other
        /// combination shows a toast unless the table is a tourney. Being async void, it cannot be
        /// awaited, so all exceptions are caught inside.
        /// </summary>
        private async void PlayerControl_OnSeatHereClicked(string ActionType, int SeatNo)
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo < 0 && !App.objMainUserViewModel.IsAdmin)
                {

                    if (ActionType == "SEATONTABLE")
                    {
                        // A positive SeatNoForReserve means a reservation is already pending, so
                        // further taps are ignored until it is reset.
                        if (ObjGameTablesViewModel.SeatNoForReserve > 0)
                            return;
                        // A MoneyType of R selects the PlayerChip balance, and any other value
                        // uses PlayerPlayChip. Min_Limit is converted to double for the
                        // comparison: a balance of 50 against a Min_Limit of 100 shows the toast
                        // and sends nothing.
                        var userChip = ObjGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                        if (userChip < Convert.ToDouble(ObjGameTablesViewModel.Min_Limit))
                        {
                            CustomToast.CustomeTableAlert("Not enough Chips.", -160);
                        }
                        else
                        {
                            try
                            {
                                // The local seat UI switches to the reserved state before the
                                // socket check, so this happens even when the send below is
                                // skipped.
                                OnOpenPlayerSeatControlAction();
                                // Set before sending so a second tap during the round trip hits
                                // the early return above.
                                ObjGameTablesViewModel.SeatNoForReserve = SeatNo;
                                OnSetPlayerSeatControlActionOnReserve(SeatNo);
                                    // The RESERVE line is tab-separated and newline-terminated:
                                    // email, seat, game id, table id, a literal 0, money type, min
                                    // and max stake, min limit, then latitude and longitude.
                                    // SendAsync is not awaited here. When the socket is
                                    // disconnected, the flag is set back to -1 so the user can tap
                                    // again.
                                    if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                                        ObjGameTablesViewModel.CobraSocketManager.SendAsync($"RESERVE\t{App.objMainUserViewModel.UserEmail}\t{SeatNo}\t{ObjGameTablesViewModel.GameID}\t{ObjGameTablesViewModel.tableid}\t0\t{ObjGameTablesViewModel.MoneyType}\t{ObjGameTablesViewModel.MinStake}\t{ObjGameTablesViewModel.MaxStake}\t{ObjGameTablesViewModel.Min_Limit}\t{ModCommon.MYLATITUDE}\t{ModCommon.MYLONGITUDE}\n");
                                    else
                                        ObjGameTablesViewModel.SeatNoForReserve = -1;
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog($"ERROR CMD CUSTOMCREDIT : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                            }
                        }
                    }
                }
                else
                {

                    // Reached when MySeatNo is zero or more, or the user is an admin. A non-admin
                    // with a MySeatNo of exactly 0 fails this test and falls through to the toast
                    // below.
                    if ((ObjGameTablesViewModel.MySeatNo > 0 || App.objMainUserViewModel.IsAdmin) && ActionType == "EMOJIBOX")
                    {
                            // Tapping another player's seat opens the other-player profile popup,
                            // and tapping one's own seat opens the own-profile popup.
                            if (ObjGameTablesViewModel.MySeatNo != SeatNo)
                            {
                                // IsPageOpen is set to true before PushAsync, so repeated taps
                                // while the popup is up do not push it again. The same popup
                                // instance is pushed each time, with its fields overwritten for
                                // the tapped seat.
                                if (ModCommon.IsGameTableOpen && !ObjShowOtherProfileData.IsPageOpen)
                                {
                                    string PlayerDisplayName = GetPlayerComponent(SeatNo).PlayerDisplayName;
                                    long PlayerID = GetPlayerComponent(SeatNo).PlayerId;
                                    ObjShowOtherProfileData.IsPageOpen = true;
                                    ObjShowOtherProfileData.objEmoji = SeatNo;
                                    ObjShowOtherProfileData.PlayerID = PlayerID;
                                    ObjShowOtherProfileData.PlayerName = PlayerDisplayName;
                                    ObjShowOtherProfileData.SeatNo = SeatNo;
                                    ObjShowOtherProfileData.ProfileURL = GetPlayerComponent(SeatNo).PlayerImageURL;
                                    PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
                                }
                            }
                            else if (ObjGameTablesViewModel.MySeatNo == SeatNo)
                            {
                                if (ModCommon.IsGameTableOpen && !ObjShowOwnProfileData.IsPageOpen)
                                {
                                    // Unlike the other-player popup, the own profile also carries
                                    // the remaining emoji and time bank counts, read from the
                                    // control at MySeatNo.
                                    string PlayerDisplayName = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo).PlayerDisplayName;
                                    long PlayerID = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo).PlayerId;
                                    int EmojiLeft = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo).PlayerEmojiCount;
                                    int TimeBank = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo).PlayerTimeBankCount;
                                    ObjShowOwnProfileData.IsPageOpen = true;
                                    ObjShowOwnProfileData.objEmoji = SeatNo;
                                    ObjShowOwnProfileData.PlayerID = PlayerID;
                                    ObjShowOwnProfileData.PlayerName = PlayerDisplayName;
                                    ObjShowOwnProfileData.EmojiLeft = EmojiLeft;
                                    ObjShowOwnProfileData.TimeBankLeft = TimeBank;
                                    PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
                                }
                            }
                    }
                    else
                    {
                        // In a tourney the tap is ignored without any message.
                        if (!IsTourney)
                            CustomToast.CustomeTableAlert("You are already on table", -160);
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + e.Message + e.StackTrace);
            }
        }
    }
}
