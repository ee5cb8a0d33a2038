/*
 * Applies a table's settings and server commands to a poker table page with ten seat controls,
 * Player1 to Player10. Table-wide game flags and the theme are pushed into each seat's model and
 * into the shared view model. PlayersServerActions gives every seat the base table object and
 * subscribes page handlers to the view model's events. It then computes dealer, chip and seat
 * coordinates from the table's maximum player count and queues the first seat layout on the main
 * thread. Per-seat commands are first forwarded to the base table and then recorded locally into
 * CurrentHandDeatials: SETDETAILS for the user's own seat starts a new hand record, and
 * ALLPLAYERCARDS adds other players' cards to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTableVisualizer;
using Xamarin.Forms;
using BraroDex.Views.GameTables;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// Copies the page's game-type flags into the model of each of the ten seats, one property
        /// group at a time. The order matters: IsOmaha is first set from IsOmahaTable and may then
        /// be overwritten by the IsOmahaTourney block at the end.
        /// </summary>
        public void SetGameTypeToPlayerControl()
        {
            try
            {
                Player1.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player2.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player3.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player4.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player5.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player6.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player7.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player8.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player9.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player10.OBJPlayerModel.IsOmaha = IsOmahaTable;

                // The 5-, 6- and 7-card flags are copied as they are, independently of each other.
                // Each seat model therefore gets whatever combination the page holds, and nothing
                // here enforces that only one of them is true.
                Player1.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player2.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player3.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player4.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player5.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player6.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player7.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player8.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player9.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player10.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;

                Player1.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player2.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player3.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player4.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player5.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player6.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player7.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player8.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player9.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player10.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;

                Player1.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player2.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player3.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player4.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player5.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player6.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player7.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player8.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player9.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player10.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;

                Player1.OBJPlayerModel.IsTourney = IsTourney;
                Player2.OBJPlayerModel.IsTourney = IsTourney;
                Player3.OBJPlayerModel.IsTourney = IsTourney;
                Player4.OBJPlayerModel.IsTourney = IsTourney;
                Player5.OBJPlayerModel.IsTourney = IsTourney;
                Player6.OBJPlayerModel.IsTourney = IsTourney;
                Player7.OBJPlayerModel.IsTourney = IsTourney;
                Player8.OBJPlayerModel.IsTourney = IsTourney;
                Player9.OBJPlayerModel.IsTourney = IsTourney;
                Player10.OBJPlayerModel.IsTourney = IsTourney;

                Player1.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player2.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player3.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player4.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player5.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player6.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player7.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player8.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player9.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player10.OBJPlayerModel.IsAnonymousTable = IsAnonymous;

                // The override applies only when IsOmahaTourney is true; when it is false, the
                // IsOmahaTable value assigned above stays. For example, with IsOmahaTable false
                // and IsOmahaTourney true, every seat ends with IsOmaha true.
                if (IsOmahaTourney)
                {
                    Player1.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player2.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player3.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player4.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player5.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player6.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player7.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player8.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player9.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player10.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                }

            }
            catch (Exception ex)
            {
                // One exception, such as a null seat model, stops all remaining assignments. Seats
                // and groups after the failing line keep their earlier values, and the failure is
                // only logged.
                ModCommon.TraceLog(string.Format("GameTable - SetGameTypeToPlayerControl() {0} {1}", ex.Message, ex.StackTrace));
            }

        }

        /// <summary>
        /// Chooses the table background and the card-back image from settings, falling back to
        /// built-in names. Only an exactly empty string triggers a fallback; any other value, null
        /// included, is assigned unchanged.
        /// </summary>
        public void SetTableTheme()
        {
            try
            {
                if (SettingsImplementationChanges.TABLENAME != "")
                {
                    objGameTablesViewModel.TableBackground = SettingsImplementationChanges.TABLENAME;
                }
                else
                {
                    objGameTablesViewModel.TableBackground = "GameTable4";
                }

                if (SettingsImplementationChanges.BACKCARDNAME != "")
                {
                    objGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
                }
                else
                {
                    objGameTablesViewModel.TableDealCard = "backcard3";
                }


                objGameTablesViewModel.MainTableBackground = "Tablebgmain";
                // Seat number 0 with the CHANGETHEME command asks the base table to tell the
                // player controls to redraw with the new theme. Because of the null-conditional
                // call, nothing is sent if the base table is not set yet, although the view model
                // values above still change.
                objBaseGameTable?.NotifyPlayerControl(0, "CHANGETHEME", new string[] { "CHANGETHEME" });
            }
            catch (Exception)
            {
                // On failure, only the main and table backgrounds are reset to their defaults;
                // TableDealCard keeps whatever it held before the exception.
                objGameTablesViewModel.MainTableBackground = "Tablebgmain";
                objGameTablesViewModel.TableBackground = "GameTable4";
            }

        }

        /// <summary>
        /// Zeroes both the view model's pot value and the main pot control's displayed chips so the
        /// pot shows empty. Any exception is swallowed, which can leave one of the two values
        /// unchanged.
        /// </summary>
        public void SetMainPotDefaultPosition()
        {
            try
            {
                objGameTablesViewModel.PotValue = 0;
                MainPot.PlayerChipValue = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Connects the page to the table. Every seat gets the base table object first, then each
        /// view model event is subscribed to its page handler. Each call adds another set of
        /// subscriptions with +=, so calling this twice makes every event run its handler twice.
        /// </summary>
        public void PlayersServerActions()
        {
            try
            {
                // Seats are given the base table before any event is subscribed, so handlers that
                // reach a seat never find it without one.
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

                // Each lambda only forwards its arguments unchanged to the matching On… method;
                // the event signature decides how many arguments pass through.
                objGameTablesViewModel.ReserveAction += (obj, obj2) =>
                {
                    OnReserveAction(obj, obj2);
                };

                objGameTablesViewModel.MarkReserveAction += (obj) =>
                {
                    OnMarkReserveAction(obj);
                };

                objGameTablesViewModel.SetReserveUnReserveAction += (obj, obj2) =>
                {
                    OnSetReserveUnReserveAction(obj, obj2);
                };

                objGameTablesViewModel.SetPlayerCardsAnimationAction += (obj) =>
                {
                    OnSetPlayerCardsAnimationAction(obj);
                };

                objGameTablesViewModel.SetPlayerChipsAction += (obj, obj2) =>
                {
                    OnSetPlayerChipsAction(obj, obj2);
                };

                // Seat control updates touch the UI, so they are queued with
                // BeginInvokeOnMainThread rather than run on the thread that raised the event. The
                // open step runs before the set step, and errors are logged inside the queued
                // work, where the outer try cannot catch them.
                objGameTablesViewModel.SetPlayerSeatControlAction += () =>
                 {
                     Device.BeginInvokeOnMainThread(() =>
                     {
                         try
                         {
                             OnOpenPlayerSeatControlAction();
                             OnSetPlayerSeatControlAction();
                         }
                         catch (Exception ex)
                         {
                             ModCommon.TraceLog("Error GameTableHandVisualizer -  SetPlayerSeatControlAction " + ex.Message.ToString() + ex.StackTrace);
                         }
                     });
                 };

                objGameTablesViewModel.SetClearTableAction += () =>
                {
                    OnSetClearTableAction();
                };

                objGameTablesViewModel.SetClearTableActionWithAnimation += () =>
                {
                    OnSetClearTableActionWithAnimation();
                };

                // These async lambdas become async void delegates. The surrounding try covers only
                // the subscription, not later runs, so an exception in an awaited animation method
                // is not caught by this method's catch.
                objGameTablesViewModel.OpenCustomCreditPopup += async () =>
                    {
                        await OnOpenCustomCreditPopup();
                    };

                // Round and run-it-twice card animations get the same four event arguments, each
                // passed through unchanged to its animation method.
                objGameTablesViewModel.SetTableRoundAction += async (obj, boj1, boj2, boj3) =>
                {
                    await OpenCardAnimation(obj, boj1, boj2, boj3);
                };

                objGameTablesViewModel.SetRITTableRoundAction += async (obj, boj1, boj2, boj3) =>
                {
                    await OpenRITCardAnimation(obj, boj1, boj2, boj3);
                };

                objGameTablesViewModel.SetAllPlayerAction += (obj, obj2) =>
                {
                    OnSetAllPlayerAction(obj, obj2);
                };

                objGameTablesViewModel.SetDrawCommunityCards += async (obj, boj1, boj2, boj3, boj4) =>
                {
                    await DrawCommunityCards(obj, boj1, boj2, boj3, boj4);
                };


                // Dealer, temporary dealer, chip and seat coordinates all come from the table's
                // Maxplayers converted to an integer, so a table size that fails conversion stops
                // the method here. In that case the seat layout below is never queued, while the
                // event subscriptions already made stay in place.
                PlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objTable.Maxplayers));
                TempPlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objTable.Maxplayers));
                PlayerChipCoordinate = AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(objTable.Maxplayers));
                PlayerSeatCoordinate = AnimationCLS.GetPlayerControlCordinateNew(Convert.ToInt32(objTable.Maxplayers));

                // Runs the same open-then-set seat layout that SetPlayerSeatControlAction
                // triggers, this time once for the initial state. It is queued only after the
                // coordinates above are assigned, so the layout can use them.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        OnOpenPlayerSeatControlAction();
                        OnSetPlayerSeatControlAction();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTableHandVisualizer -  SetPlayerSeatControlAction " + ex.Message.ToString() + ex.StackTrace);
                    }

                });

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles one per-seat command: it forwards the command, looks up the seat's player name,
        /// then records hand data by command name. All work finishes before the method returns, so
        /// callers awaiting it get a finished task.
        /// </summary>
        private Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Initialised to an empty string so that a failed or unmatched seat lookup still
                // leaves a non-null name for the ALLPLAYERCARDS comparison.
                String playerName = "";
                try
                {
                    // Forwarding comes first and sits in its own try, so seat controls get the
                    // command even if the local recording below throws.
                    objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);

                    // Seats 1 to 10 map directly to Player1 to Player10; any other number, for
                    // example 0, leaves playerName empty.
                    switch (e.playerSeatNo)
                    {
                        case 1:
                            playerName = Player1.OBJPlayerModel.PlayerName;
                            break;
                        case 2:
                            playerName = Player2.OBJPlayerModel.PlayerName;
                            break;
                        case 3:
                            playerName = Player3.OBJPlayerModel.PlayerName;
                            break;
                        case 4:
                            playerName = Player4.OBJPlayerModel.PlayerName;
                            break;
                        case 5:
                            playerName = Player5.OBJPlayerModel.PlayerName;
                            break;
                        case 6:
                            playerName = Player6.OBJPlayerModel.PlayerName;
                            break;
                        case 7:
                            playerName = Player7.OBJPlayerModel.PlayerName;
                            break;
                        case 8:
                            playerName = Player8.OBJPlayerModel.PlayerName;
                            break;
                        case 9:
                            playerName = Player9.OBJPlayerModel.PlayerName;
                            break;
                        case 10:
                            playerName = Player10.OBJPlayerModel.PlayerName;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetToSinglePlayerAction " + ex.Message.ToString() + ex.StackTrace);
                }
                try
                {
                    switch (e.command)
                    {
                        case "SETDETAILS":
                            #region 1. SETDETAILS
                            // Only a SETDETAILS for the user's own seat starts a new hand record.
                            // Field 7 carries that seat's card indices separated by spaces, and
                            // each index is turned into a deck card.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                            {
                                try
                                {
                                    String[] Cards = e.objCommandDetails[7].Split(' ');
                                    // A record is built unless the first card token contains "-1";
                                    // a token containing "-2" builds one anyway. For example "-1
                                    // -1" is skipped, while "12 40" creates a new record, which
                                    // replaces the previous hand's record and its list of other
                                    // players.
                                    if (!Cards[0].Contains("-1") || Cards[0].Contains("-2"))
                                    {
                                        CurrentHandDeatials = new LastHandDetailsList();
                                        CurrentHandDeatials.otherPlayerDetails = new ObservableCollection<OtherPlayerDetails>();
                                        CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                                        // With two cards, the second one goes into MyCard4, not
                                        // MyCard2. For "12 40", MyCard1 is the deck card for 12
                                        // and MyCard4 the one for 40. For Omaha "12 40 7 3",
                                        // tokens 7 and 3 then fill MyCard2 and MyCard3.
                                        CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[0]));
                                        CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[1]));
                                        if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                        {
                                            CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[2]));
                                            CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[3]));
                                            // The 5-card check is separate from the 6/7 chain that
                                            // follows. If both the 5-flag and the 6-flag are set,
                                            // MyCard5 is simply written twice from the same token.
                                            if (IsOmahaTable5)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[4]));
                                            }

                                            if (IsOmahaTable6)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[5]));
                                            }
                                            else if (IsOmahaTable7)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[5]));
                                                CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(Cards[6]));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTableHandVisualizer -  SETDETAILS " + ex.Message.ToString() + ex.StackTrace);
                                }
                            }

                            try
                            {
                                // Field 5 flags the dealer for whichever seat sent SETDETAILS, not
                                // only the user's own seat. A value that fails boolean conversion
                                // is ignored, and no dealer chip is set.
                                if (Convert.ToBoolean(e.objCommandDetails[5]))
                                {
                                    SetDealerChip(Convert.ToInt32(e.playerSeatNo));
                                }
                            }
                            catch (Exception)
                            {
                            }
                            #endregion
                            break;

                        case "SETMYASEATNUMBER":
                            // Once the user holds a seat, -1 clears any pending reserved seat
                            // number.
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                objGameTablesViewModel.SeatNoForReserve = -1;
                            }
                            break;

                        case "ALLPLAYERCARDS":
                            #region 2.1 ALLPLAYERCARDS
                            // Cards are recorded only for seats whose name differs from the user's
                            // email, so the user's own cards come only from SETDETAILS. In this
                            // command the card indices start at field 2, not in one
                            // space-separated field.
                            if (App.objMainUserViewModel.UserEmail != playerName)
                            {
                                var objtempCurrentHandDeatials = new OtherPlayerDetails();
                                objtempCurrentHandDeatials.PlayerName = playerName;

                                // For Omaha, fields 2 to 5 fill MyCard1 to MyCard4 in order;
                                // fields 6, 7 and 8 add the fifth to seventh cards on the larger
                                // variants. The non-Omaha branch reads only fields 2 and 3.
                                if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                {
                                    objtempCurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[2]));
                                    objtempCurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[3]));
                                    objtempCurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[4]));
                                    objtempCurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[5]));

                                    if (IsOmahaTable5)
                                    {
                                        objtempCurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                    }

                                    if (IsOmahaTable6)
                                    {
                                        objtempCurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                        objtempCurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[7]));
                                    }
                                    else if (IsOmahaTable7)
                                    {
                                        objtempCurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                        objtempCurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[7]));
                                        objtempCurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[8]));
                                    }

                                }
                                else
                                {
                                    objtempCurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[2]));
                                    objtempCurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[3]));
                                }

                                // Other players' cards are kept only if a hand record exists. If
                                // the user's own SETDETAILS has not created one, or its cards were
                                // hidden with "-1", these cards are dropped.
                                if (CurrentHandDeatials != null
                                    && CurrentHandDeatials.otherPlayerDetails != null)
                                {
                                    CurrentHandDeatials.otherPlayerDetails.Add(objtempCurrentHandDeatials);
                                }
                            }
                            #endregion
                            break;

                        case "SHOWMUCK":
                            #region 2.2 SHOWMUCK
                            // Only field 2 is stored, so each SHOWMUCK replaces the previous name
                            // rather than adding to it.
                            ShowMuckOtherUserName = e.objCommandDetails[2];
                            #endregion
                            break;

                        case "SINGLEBOUNTYUPDATE":
                            #region 2.3 SINGLEBOUNTYUPDATE
                            // This command is only logged; no state on the page changes.
                            ModCommon.TraceLog("GameTableHandVisualizer COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails);

                            #endregion
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in any command case is logged with the command name. It does not
                    // reach the outer catch, which handles only errors outside these two inner
                    // blocks.
                    ModCommon.TraceLog(string.Format("Error OnSetToSinglePlayerAction command = {0}, Msg = {1}, Stacktrace = {2} ", e.command, ex.Message.ToString(), ex.StackTrace));
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ex.Message.ToString() + ex.StackTrace);
            }
            // The method always returns an already completed task, including after logged
            // failures, so the caller never sees an exception from here.
            return Task.CompletedTask;
        }
    }
}
