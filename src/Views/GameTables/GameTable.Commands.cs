/*
 * Routes incoming table commands to the table's views. Each command arrives as a CmdEventArgs with
 * a command name and a string array of details, read by index and parsed with Convert. The move
 * handler checks whether the acting seat is the local player's. It then either awaits
 * OnActionTaken or hides the action buttons. The player-control handler switches on the command
 * name to update the dealer chip, pots, seat states, credit data, the close-table view and the
 * panel chosen through ActionControl.ControlPNLType, then forwards the command to
 * objBaseGameTableAllCommandAction. Both handlers log exceptions through ModCommon.TraceLog
 * instead of rethrowing, so a malformed detail ends only that command's handling.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable
    {
        /// <summary>
        /// Reacts only to MOVEPLAYERACTION, with the acting seat in objCommandDetails[1]; any other
        /// command falls through untouched. For example, with MySeatNo 3, a details[1] of "3"
        /// awaits OnActionTaken, while "5" hides the local action buttons.
        /// </summary>
        private async Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
        {
            try
            {
                if (e.command == "MOVEPLAYERACTION")
                {
                    int SeatNo = Convert.ToInt32(e.objCommandDetails[1]);
                    // The player controls are notified before the own-seat check, so the acting
                    // seat's display updates whoever moved; if this reference is null the
                    // notification is skipped but the check still runs.
                    objBaseGamePlayerAllCommandAction?.NotifyPlayerControl(SeatNo, e.command, e.objCommandDetails);
                    if (SeatNo == objGameTablesViewModel.MySeatNo)
                    {
                        await OnActionTaken(e);
                    }
                    else
                    {
                        HideActionControlButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - ObjGameTablesViewModel_UpdateGameTableMove " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Every case runs before the forward at the end of the try block. A parse or index error
        /// in a case jumps to the catch, so that command is never forwarded to
        /// objBaseGameTableAllCommandAction.
        /// </summary>
        private async Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                switch (e.command)
                {
                    case "DEALERBTN":
                        await SetDealerChip(Convert.ToInt32(e.objCommandDetails[1]));
                        break;
                    // POTAMT and POTCHIP both set ObjMainPot and the MainPot chip from details[1],
                    // keeping the field in step with the chip until a table clear zeroes both.
                    case "POTAMT":
                        ObjMainPot = Convert.ToDouble(e.objCommandDetails[1]);
                        MainPot.PlayerChipValue = ObjMainPot;
                        break;
                    case "EMOJI":
                        if (e.objCommandDetails[2] == e.objCommandDetails[4])      // an own emoji: shown at the sender's seat
                            objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(e.objCommandDetails[4]), e.command, e.objCommandDetails);
                        else
                            await PlayOtherPlayerEmoji(e.objCommandDetails);
                        break;
                    case "INVITEALL":
                        // The invite panel is offered only to a seated user (MySeatNo above 0); a
                        // spectator's current panel stays as it is.
                        if (objGameTablesViewModel.MySeatNo > 0)
                            ActionControl.ControlPNLType = GameActionPanel.INVITEFRIENDPANEL;
                        break;
                    case "DISABLEINVITE":
                        // The panel is closed only when the invite panel is the one showing, so a
                        // blind or waitlist prompt that replaced it is left alone.
                        if (ActionControl.ControlPNLType == GameActionPanel.INVITEFRIENDPANEL)
                        {
                            HideActionControlButtons();
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            ActionControl.OnDisableInviteFriendPanel(false);
                        }
                        break;
                    case "CLEARTABLE":
                        ClearTableOnDisconnect();
                        break;
                    case "CLOSETABLE":
                    case "CLOSETBL":
                        HideActionControlButtons();
                        // The status text is optional: a details array holding only the command
                        // name passes an empty string.
                        ObjCloseGameTableView.UpdateCloseTableStatus(e.objCommandDetails.Length > 1 ? e.objCommandDetails[1] : string.Empty);
                        ObjCloseGameTableView.IsVisible = true;
                        break;
                    case "LOGOUT":
                        // The length check guards the read of index 4; another player's logout
                        // changes nothing here and is only forwarded.
                        if (e.objCommandDetails.Length > 4 && Convert.ToInt32(e.objCommandDetails[4]) == objGameTablesViewModel.MySeatNo)
                        {
                            HideActionControlButtons();
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        }
                        break;
                    case "POSTBIGBLIND":
                        ActionControl.ControlPNLType = GameActionPanel.POSTBBBLINDPANEL;
                        break;
                    case "POSTSMALLBLIND":
                        ActionControl.ControlPNLType = GameActionPanel.POSTSBBLINDPANEL;
                        break;
                    case "TABLEFULL":
                        // Only a user without a seat (MySeatNo 0 or less) is offered the waitlist
                        // when the table is full.
                        if (objGameTablesViewModel.MySeatNo <= 0)
                            ActionControl.ControlPNLType = GameActionPanel.JOINWAITLISTPANEL;
                        break;
                    case "NOTTABLEFULL":
                    case "CLEARJOINWAITLIST":
                        // Only the waitlist and wait-rank panels are hidden, so a panel opened for
                        // another reason survives a table that frees up.
                        if (ActionControl.ControlPNLType == GameActionPanel.JOINWAITLISTPANEL || ActionControl.ControlPNLType == GameActionPanel.WAITRANKPANEL)
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        break;
                    case "WAITRANK":
                        Device.BeginInvokeOnMainThread(() =>      // after the join button's own panel change
                        {
                            ActionControl.JoinWaitListText = e.objCommandDetails[1];
                            ActionControl.ControlPNLType = GameActionPanel.WAITRANKPANEL;
                        });
                        break;
                    case "IS_SITOUT":
                    case "IS_BACK":
                    case "BACK1":
                        {
                            // IS_SITOUT gives SITOUT, while IS_BACK and BACK1 both give SEATED;
                            // for the local seat the panel becomes IAMBACKPANEL on sitting out and
                            // is hidden on return.
                            bool IsSitout = e.command == "IS_SITOUT";
                            int SeatNo = Convert.ToInt32(e.objCommandDetails[1]);
                            SetSeatState(SeatNo, IsSitout ? PlayerState.SITOUT : PlayerState.SEATED);
                            if (SeatNo == objGameTablesViewModel.MySeatNo)
                                Device.BeginInvokeOnMainThread(() =>      // after the sit-out or back button's own panel change
                                {
                                    ActionControl.IsPlayerSitout = IsSitout;
                                    ActionControl.ControlPNLType = IsSitout ? GameActionPanel.IAMBACKPANEL : GameActionPanel.HIDEPANEL;
                                });
                        }
                        break;
                    case "RUNITTWICEALLOW":
                        ActionControl.ControlPNLType = GameActionPanel.RITPANEL;
                        break;
                    case "RUNITTWICECLOSE":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        break;
                    case "WINNER":
                        // The winning seat comes from details[3], not details[1] as in most other
                        // commands.
                        MovePotToWinner(Convert.ToInt32(e.objCommandDetails[3]));
                        break;
                    case "POTCHIP":
                        ObjMainPot = Convert.ToDouble(e.objCommandDetails[1]);
                        MainPot.PlayerChipValue = ObjMainPot;
                        break;
                    case "SIDEPOT":
                        {
                            // Index 0 selects MainPot and 1 to 9 the side pots. For example,
                            // details[1] = 2 and details[2] = 150 shows SidePot2 with 150. An
                            // index outside 0 to 9 throws and is caught below.
                            CSTImageChip SidePot = new[] { MainPot, SidePot1, SidePot2, SidePot3, SidePot4, SidePot5, SidePot6, SidePot7, SidePot8, SidePot9 }[Convert.ToInt32(e.objCommandDetails[1])];
                            SidePot.PlayerChipValue = Convert.ToDouble(e.objCommandDetails[2]);
                            SidePot.IsVisible = true;
                        }
                        break;
                    case "MOVESIDEPOT":
                        // The side pot index from details[1] maps to the value in details[2]; a
                        // repeated index overwrites the earlier entry.
                        moveSidePotArray[Convert.ToInt32(e.objCommandDetails[1])] = Convert.ToInt32(e.objCommandDetails[2]);
                        break;
                    case "SPLIPLAYERCHIP":
                        // The count rises on every command, while the list is keyed by details[2]
                        // with the amount from details[1]. Two commands with the same key give a
                        // count of 2 but a single entry.
                        SplitPotCount++;
                        splitPotList[Convert.ToInt32(e.objCommandDetails[2])] = (float)Convert.ToDouble(e.objCommandDetails[1]);
                        break;
                    case "MAINCREDIT":
                        // These limits take precedence over the view model's limits when
                        // OnOpenCustomCreditPopup builds its credit data.
                        ObjCreditData = new AskCreditData { Min_Limit = Convert.ToDouble(e.objCommandDetails[2]), Max_Limit = Convert.ToDouble(e.objCommandDetails[3]), Credit = Convert.ToDouble(e.objCommandDetails[4]) };
                        break;
                    case "ASK_CREDIT":
                        await OnOpenCustomCreditPopup();
                        break;
                    case "SEATAVAILABLE":
                        // Auto-seating requires the incoming name (trimmed, upper-cased) to equal
                        // the user's email upper-cased, and the seat to still be AVIALABLETOSEAT.
                        // If no player component exists for that seat, the comparison is false.
                        if (App.objMainUserViewModel.UserEmail.ToUpper() == e.objCommandDetails[1].Trim().ToUpper() && GetPlayerComponent(Convert.ToInt32(e.objCommandDetails[2]))?.PlayerStatus == PlayerState.AVIALABLETOSEAT)
                            PlayerControl_OnSeatHereClicked(Convert.ToInt32(e.objCommandDetails[2]), "SEATONTABLE");
                        break;
                    default:
                        // Commands not matched above go to TourneyCommand only on tourney tables;
                        // on cash tables they are just forwarded.
                        if (IsTourney)
                            TourneyCommand(e);
                        break;
                }
                objBaseGameTableAllCommandAction?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - ObjBaseGameTableAllCommandAction_UpdatePlayerControl " + ex.Message + ex.StackTrace);
            }
        }
    }
}
