/*
 * Animates side-pot chip stacks toward their winners and handles the local player's sit-out and
 * action-request commands on the game table. MoveSidePotToWinner builds one parent Animation from
 * moveSidePotArray. It gives each pot keyed 1 to 9 its own overlapping slice of the timeline plus
 * a per-pot handler, then commits the whole set with a length that grows with the pot count.
 * OnBackStateChanged moves the action panel between its sit-back, I-am-back and hidden states.
 * OnActionTaken reads a server command array and either replays the player's ticked pre-play
 * choice or refreshes the bet bar and shows live action buttons; both paths clear IsActionTaken.
 */
#pragma warning disable 4014
#pragma warning disable 108

using Microsoft.CSharp.RuntimeBinder;
using BraroDex.CustomRenders;
using BraroDex.Interfaces;
using BraroDex.Models;
using BraroDex.Pages.Menus;
using BraroDex.Screens.Popups;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.Menus.Tournament;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Pages;
using Plugin.SimpleAudioPlayer;
using BraroDex.Services;
using Microcharts;
using System.Collections.Generic;
using MR.Gestures;
using Xamarin.Essentials;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Contains no await, so the whole body runs synchronously and the caller gets an
        /// already-completed task.
        /// </summary>
        private async Task MoveSidePotToWinner()
        {
            try
            {
                // Counts one fewer slot than there are entries, since the loop animates only keys
                // above zero; with one entry or none, nothing is built or committed.
                int sidePotCount = moveSidePotArray.Count() - 1;
                if (sidePotCount > 0)
                {
                    // This works out to 1 / sidePotCount, so the slices share the 0 to 1 timeline
                    // equally; for 3 pots, step is about 0.333 and halfStep about 0.167.
                    double step = 10d / sidePotCount * 0.1;
                    double halfStep = step / 2d;
                    double start = 0d;
                    double end = 0d;
                    Animation sidePotAnimation = new Animation();

                    if (moveSidePotArray.Count > 1)
                    {
                        foreach (KeyValuePair<int, int> sidePot in moveSidePotArray)
                        {
                            // Keys of zero or below are skipped without using a slice, but a key
                            // above 9 still advances start and end while matching no case, which
                            // leaves its slice without an animation.
                            if (sidePot.Key > 0)
                            {
                                start = end;
                                end += step;
                                // Each slice is widened by half a step on both sides and clamped
                                // to 0..1 so neighbouring pots overlap. With 3 pots the windows
                                // are 0 to 0.5, 0.167 to 0.833 and 0.5 to 1.0, because the last
                                // end of 1.167 is clamped.
                                double beginAt = start > 0d ? start - halfStep : 0d;
                                double finishAt = end + halfStep > 1d ? 1d : end + halfStep;

                                switch (sidePot.Key)
                                {
                                    case 1:
                                        // The pot's value is handed to GetChipLocation, and the
                                        // returned point is captured in a local for this pot's
                                        // lambda.
                                        PlayerChipCoOrdinates chipLocation1 = GetChipLocation(sidePot.Value);
                                        // The child callback runs on every tick inside this slice
                                        // and starts a 250 ms TranslateTo toward the captured
                                        // point without awaiting it; the tween value v itself is
                                        // not used.
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot1.TranslateTo(chipLocation1.X, chipLocation1.Y, 250), 0d, 1d));
                                        // Begin and finish are both finishAt, so this pot's
                                        // handler is driven at the moment its slice ends and not
                                        // spread across the slice.
                                        sidePotAnimation.WithConcurrent(OnSidePot1Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 2:
                                        PlayerChipCoOrdinates chipLocation2 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot2.TranslateTo(chipLocation2.X, chipLocation2.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot2Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 3:
                                        PlayerChipCoOrdinates chipLocation3 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot3.TranslateTo(chipLocation3.X, chipLocation3.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot3Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 4:
                                        PlayerChipCoOrdinates chipLocation4 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot4.TranslateTo(chipLocation4.X, chipLocation4.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot4Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 5:
                                        PlayerChipCoOrdinates chipLocation5 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot5.TranslateTo(chipLocation5.X, chipLocation5.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot5Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 6:
                                        PlayerChipCoOrdinates chipLocation6 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot6.TranslateTo(chipLocation6.X, chipLocation6.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot6Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 7:
                                        PlayerChipCoOrdinates chipLocation7 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot7.TranslateTo(chipLocation7.X, chipLocation7.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot7Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 8:
                                        PlayerChipCoOrdinates chipLocation8 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot8.TranslateTo(chipLocation8.X, chipLocation8.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot8Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                    case 9:
                                        PlayerChipCoOrdinates chipLocation9 = GetChipLocation(sidePot.Value);
                                        sidePotAnimation.Add(beginAt, finishAt, new Animation(v => SidePot9.TranslateTo(chipLocation9.X, chipLocation9.Y, 250), 0d, 1d));
                                        sidePotAnimation.WithConcurrent(OnSidePot9Moved, 0d, 1d, null, finishAt, finishAt);
                                        break;
                                }
                            }
                        }
                    }

                    // Ticks every 16 ms for 700 ms per slice (3 pots give 2100 ms) with CubicInOut
                    // easing applied to the whole timeline, then calls
                    // OnMoveSidePotToWinnerFinished.
                    sidePotAnimation.Commit(this, "MoveSidePotToWinner", 16, Convert.ToUInt32(sidePotCount * 700), Easing.CubicInOut, OnMoveSidePotToWinnerFinished);
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so a caller awaiting this method never sees the
                // exception.
                ModCommon.TraceLog("Error MoveSidePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// The isSitoutSate flag picks the resulting panel; the sit-back check before it runs
        /// whichever way the flag is set.
        /// </summary>
        private async Task OnBackStateChanged(bool isSitoutSate)
        {
            try
            {
                // Leaving the sit-back panel first sends SITBACK to the table control and clears
                // the view model's stand-up flag.
                if (ActionControl.ControlPNLType == GameActionPanel.SITBACKPANEL)
                {
                    objBaseGameTable?.NotifyPlayerControl(0, "SITBACK", new string[] { "" });
                    objGameTablesViewModel.isStandup = false;
                }

                // Sitting out hides the action controls, the pre-play controls and the bet bar
                // before the I-am-back panel is shown.
                if (isSitoutSate)
                {
                    objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                    objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                    ShowHideBetBar(false);

                    ActionControl.IsPlayerSitout = true;
                    ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                }
                else
                {
                    // Coming back clears the sit-out flag and hides the panel instead of showing
                    // any controls.
                    ActionControl.IsPlayerSitout = false;
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ONBackStateChanged " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Indexes the command array by position, so a shorter array throws and ends in the outer
        /// catch without IsActionTaken being reset.
        /// </summary>
        private async Task OnActionTaken(CmdEventArgs e)
        {
            try
            {
                string[] obj = e.objCommandDetails;
                // The raw command array is also kept in a field beside the local copy.
                TempArryForBetbarchange = e.objCommandDetails;
                // Hides the current action controls before either branch, so no earlier buttons
                // stay visible while the new request is handled.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });

                //Prepaly/PostPlay
                if (!string.IsNullOrEmpty(PlayerPrePlayButton.PreplayActionType) || slideUp.IsFoldToAnyBet)
                {
                    // Checked only when a pre-play action is ticked or fold-to-any-bet is on;
                    // IsPrePlay decides from the button codes and obj[16] whether that choice
                    // applies to this request.
                    if (IsPrePlay(obj[2], obj[16]))
                    {
                        if (ModCommon.isPrintLogs == "Y") ModCommon.TraceLog(string.Format("PREPLAY CALLED Btns={0} , HandNumber= {1} ", obj[2], objGameTablesViewModel.HandNumber.ToString()));
                        string PreplayActionType = PlayerPrePlayButton.PreplayActionType;          // the ticked action, before HIDEPREPLAY clears it
                        double PreplayActionValue = PlayerPrePlayButton.PreplayActionValue;
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "HIDEPREPLAY" });
                        ShowHideBetBar(false);
                        // The button handler is UI work, so it runs directly on the main thread or
                        // is queued there; the queued call uses the type and value copied above.
                        if (MainThread.IsMainThread)
                        {
                            PlayerPrePlayButton.OnButtonClickClicked(PreplayActionType, PreplayActionValue);
                        }
                        else
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                PlayerPrePlayButton.OnButtonClickClicked(PreplayActionType, PreplayActionValue);
                            });
                        // Clears the flag and returns, so a pre-play answer never shows the bet
                        // bar or the live action buttons.
                        IsActionTaken = false;
                        return;
                    }                    
                }

                //BetBar
                try
                {
                    // The button codes are stored for later use before the stake-type check, so
                    // they are kept even when the bet bar is skipped.
                    ActionButtons = obj[2];
                    // Tables whose stake type is BL get no bet bar at all.
                    if ((objTable.StakeType != "BL"))
                    {
                        // The bet bar is shown only when the button codes contain R or B, yet both
                        // bars below still receive values either way.
                        ShowHideBetBar(obj[2].Contains("R") || obj[2].Contains("B"));
                        // Both bars get identical arguments so their amounts stay in step.
                        BetBar.ChangeBetBarValues(obj[2], obj[16], obj[6], objGameTablesViewModel.IsPreFlopTable, objGameTablesViewModel.BigBlind, objTable.StakeType, obj[10]);
                        PlayerPREPOSTActionButton.ChangeBetBarValues(obj[2], obj[16], obj[6], objGameTablesViewModel.IsPreFlopTable, objGameTablesViewModel.BigBlind, objTable.StakeType, obj[10]);
                    }
                }
                catch (Exception ex)
                {
                    // This inner catch lets a bet bar failure fall through to showing the action
                    // buttons instead of abandoning the request.
                    ModCommon.TraceLog("Error GameTable - No BetBar " + string.Join(",", e.objCommandDetails) + ex.Message.ToString() + ex.StackTrace);
                }

                //Buttons
                long playerChips = (IsTourney ? Convert.ToInt32(obj[14]) : Convert.ToInt32(obj[15]));
                // Chips come from obj[14] at tournament tables and obj[15] otherwise; a
                // non-numeric field throws in Convert.ToInt32 before this call.
                objBaseGameTableAction?.NotifyPlayerControl(0, "ACTION", new[] { obj[2], obj[16], playerChips.ToString(), objGameTablesViewModel.HandNumber.ToString() });
                // Pre-play controls are hidden while live action buttons are up.
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "HIDEPREPLAY" });
                // Pan gestures are turned off while the action buttons are shown.
                AddRemovePanGesture(false);
                IsActionTaken = false;
                // The method's only await is on an already-completed task, so it finishes
                // synchronously.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // Logs the whole command array joined by commas so the failing request can be
                // traced.
                ModCommon.TraceLog("Error GameTable -  No Action buttons " + string.Join(",", e.objCommandDetails) + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
