/*
 * Handles table commands in the hand visualizer: showing and reserving seats, starting a deal,
 * animating the deal of all players' cards, emptying side pots that reach their winner, and
 * reserving the seat the player asked for. Seat controls are looked up through
 * GetPlayerComponent2. The reserved and available states are only set on seats without a player
 * name, so a seated player keeps their state. The handlers trace exceptions through
 * ModCommon.TraceLog and do not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;
using Xamarin.Forms;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region Seat Control Actions
        /// <summary>
        /// Shows the seats of the table: the free seats up to the table's player count, none beyond it.
        /// </summary>
        private void OnOpenPlayerSeatControlAction()
        {
            try
            {
                // Without a table, all ten seats count as playable. A Maxplayers value that cannot
                // convert throws before the loop, so the catch logs it and no seat changes.
                int maxPlayers = objTable != null ? Convert.ToInt32(objTable.Maxplayers) : 10;
                // Seats are numbered 1 to 10, and a seat with no control is skipped. Example: with
                // Maxplayers 6, seats 7 to 10 are hidden even if occupied, and empty seats 1 to 6
                // become available.
                for (int seatNo = 1; seatNo <= 10; seatNo++)
                {
                    CSTVisualizerPlayerControl objSeat = GetPlayerComponent2(seatNo);
                    if (objSeat == null)
                    {
                        continue;
                    }
                    if (seatNo > maxPlayers)
                    {
                        objSeat.PlayerControlState = PlayerState.HIDE;
                    }
                    else if (string.IsNullOrEmpty(objSeat.OBJPlayerModel.PlayerName))
                    {
                        objSeat.PlayerControlState = PlayerState.AVIALABLETOSEAT;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnOpenPlayerSeatControlAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// RESERVED: position i of the list is seat i + 1; a non-empty entry marks the seat reserved.
        /// </summary>
        private void OnReserveAction(string[] ReservedSeats, string MaxPlayer)
        {
            try
            {
                // An unparsable MaxPlayer falls back to the list length, so every entry is
                // applied. Example: list ["", "x", ""] with MaxPlayer "2" makes seat 1 available
                // and seat 2 reserved, and leaves seat 3 unchanged. A null list throws on Length
                // and is logged.
                int maxPlayers = int.TryParse(MaxPlayer, out int parsedMax) ? parsedMax : ReservedSeats.Length;
                for (int i = 0; i < ReservedSeats.Length && i < maxPlayers; i++)
                {
                    OnSetReserveUnReserveAction(i + 1, !string.IsNullOrWhiteSpace(ReservedSeats[i]));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnReserveAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// RESERVEDSEATS: the listed seat numbers are reserved.
        /// </summary>
        private void OnMarkReserveAction(string[] ReservedSeats)
        {
            try
            {
                foreach (string seat in ReservedSeats)
                {
                    // Entries that are not positive whole numbers, such as "" or "-1", are
                    // skipped. The rest are reserved one by one in list order.
                    if (int.TryParse(seat, out int seatNo) && seatNo > 0)
                    {
                        OnSetReserveUnReserveAction(seatNo, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnMarkReserveAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets one seat to reserved or available. A missing control or a seat whose player name is
        /// set returns early, so a seated player is never turned into a reserved or free seat.
        /// </summary>
        private void OnSetReserveUnReserveAction(int SeatNo, bool IsReserved)
        {
            try
            {
                CSTVisualizerPlayerControl objSeat = GetPlayerComponent2(SeatNo);
                if (objSeat == null || !string.IsNullOrEmpty(objSeat.OBJPlayerModel.PlayerName))
                {
                    return;
                }
                objSeat.PlayerControlState = IsReserved ? PlayerState.RESERVED : PlayerState.AVIALABLETOSEAT;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnSetReserveUnReserveAction " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Deal Cards
        /// <summary>
        /// PLAYERCARDS: a new deal; the cards of the last hand leave the seats before the new ones are dealt.
        /// </summary>
        private void OnSetPlayerCardsAnimationAction(string[] PlayerCards)
        {
            try
            {
                // Clears IsActionTaken for the new hand. It then asks the base table, when there
                // is one, to hide the cards through NotifyPlayerControl with seat 0 and HIDECARDS.
                IsActionTaken = false;
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", "HIDECARDS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnSetPlayerCardsAnimationAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only ALLPLAYERCARDS is acted on; other commands fall through. A completed task is always
        /// returned at once, because the animation work is queued to the main thread and not
        /// awaited.
        /// </summary>
        private Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            try
            {
                switch (e.command)
                {
                    case "ALLPLAYERCARDS":
                        // Each detail of the form seat&card&card… becomes an array: the seat
                        // number first, then the cards in order. Details without '&' are dropped.
                        // Example: "3&12&40" gives ["3","12","40"].
                        List<string[]> seatCards = e.objCommandDetails.Where(c => c.Contains('&')).Select(c => c.Split('&')).ToList();
                        if (seatCards.Count == 0)
                        {
                            break;
                        }
                        // The number of dealing rounds is the longest card list. Example: seats
                        // with 2 and 4 cards give four rounds, and the 2-card seat drops out of
                        // rounds 3 and 4.
                        int cardCount = seatCards.Max(c => c.Length - 1);
                        // The animations change views, so they are built and committed on the main
                        // thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                for (int cardPos = 1; cardPos <= cardCount; cardPos++)
                                {
                                    Animation objAnimation = new Animation();
                                    // Every seat gets an equal slice of 1 divided by the number of
                                    // seats, taken in list order. Example: 4 seats give 0–0.25,
                                    // 0.25–0.5 and so on, over 4 × 120 = 480 ms. A round where
                                    // fewer seats still have a card keeps the same slice size, so
                                    // its moves end early.
                                    double interval = 1.0 / seatCards.Count;
                                    double start = 0;
                                    foreach (string[] cards in seatCards.Where(c => c.Length > cardPos))
                                    {
                                        Animation objCardAnimation = GetAnimationObjectNew(0, Convert.ToInt32(cards[0]), cardPos, Convert.ToInt32(cards[cardPos]));
                                        if (objCardAnimation != null)
                                        {
                                            // Math.Min keeps the slice end within the 0 to 1 range
                                            // when adding up the doubles overshoots slightly.
                                            objAnimation.Add(start, Math.Min(1, start + interval), objCardAnimation);
                                        }
                                        start += interval;
                                    }
                                    PlayGameTableSound("DealCard");
                                    // Each round is committed under its own name, DEALANIM plus
                                    // the position, so one round does not abort another on the
                                    // same owner. All rounds are committed in the same pass and
                                    // play together.
                                    objAnimation.Commit(this, "DEALANIM" + cardPos, 16, (uint)(seatCards.Count * 120), Easing.Linear);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTableHandVisualizer ObjGameTablesViewModel_UpdateGameTable[INNER] " + ex.Message + ex.StackTrace);
                            }
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer ObjGameTablesViewModel_UpdateGameTable " + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }
        #endregion

        #region Side Pot Movers
        /// <summary>
        /// Each takes a double, as an animation step callback does, ignores it and empties the side
        /// pot with the same number.
        /// </summary>
        private void tik1(double v) { OnSidePotReachedWinner(SidePot1); }
        private void tik2(double v) { OnSidePotReachedWinner(SidePot2); }
        private void tik3(double v) { OnSidePotReachedWinner(SidePot3); }
        private void tik4(double v) { OnSidePotReachedWinner(SidePot4); }
        private void tik5(double v) { OnSidePotReachedWinner(SidePot5); }
        private void tik6(double v) { OnSidePotReachedWinner(SidePot6); }
        private void tik7(double v) { OnSidePotReachedWinner(SidePot7); }
        private void tik8(double v) { OnSidePotReachedWinner(SidePot8); }
        private void tik9(double v) { OnSidePotReachedWinner(SidePot9); }

        /// <summary>
        /// A side pot has reached its winner: the pot sound plays and the side pot is emptied.
        /// </summary>
        private void OnSidePotReachedWinner(CSTImageChip SidePot)
        {
            try
            {
                PlayGameTableSound("Pot");
                SidePot.PlayerChipValue = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnSidePotReachedWinner " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Open Custom Credit Popup
        /// <summary>
        /// The player may take the seat he asked for: it is marked reserved for him.
        /// </summary>
        private void OnCountinueCanUserInitiateGifting()
        {
            try
            {
                // Only a seat number above zero is reserved. It goes through OnMarkReserveAction
                // as text, so the same parsing and empty-seat check apply.
                if (objGameTablesViewModel != null && objGameTablesViewModel.SeatNoForReserve > 0)
                {
                    OnMarkReserveAction(new[] { objGameTablesViewModel.SeatNoForReserve.ToString() });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnCountinueCanUserInitiateGifting " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
