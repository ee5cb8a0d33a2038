/*
 * Arranges the ten player controls around the table relative to the local player's seat, then
 * fixes their drawing order. OnSetPlayerSeatControlAction walks PlayerPositionArray in a rotation
 * that starts at the local player's entry. It queues every player, chip and emoji move into one
 * 800 ms animation, and records each player's dealer coordinate, chip defaults and the dealer
 * seat. When that animation finishes, OnCompleteSeatControlAnimation raises the control whose chip
 * X is zero and places the dealer chip. After a delay, SetPositionsInPlayerControl polls until
 * Player1 has moved and then calls OnSetAllPlayerAction. The GetPlayerComponent methods map seat
 * numbers 1 to 10 to a player's model or control.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region Primary Events

        #region OnSetPlayerSeatControlAction
        /// <summary>
        /// Set Player Seat Positions As Per Local Player
        /// </summary>
        private void OnSetPlayerSeatControlAction()
        {
            try
            {
                // Holds the player number whose chip X is exactly 0, or 0 if there is none. It is
                // passed to the completion handler, which raises that control last; if several
                // chips have X 0, the last one visited wins.
                double firstPlayer = 0;
                // Sequential index into PlayerPositionArray, advanced once per successful pass;
                // its value picks the coordinate slot.
                var CINdex = 0;
                // Cleared because the loop adds one entry per arranged player number; entries from
                // an earlier arrangement must not remain.
                PlayerDealerCoordinate.Clear();

                // Parent animation that collects every move as a child spanning the full 0 to 1
                // range, so all the moves run together when committed.
                Animation animations = new Animation();
                // Rotating index that starts at the local player's entry, so the local player
                // lands in the slot named by the array's first value. A seat number below 0 starts
                // at index 0, which keeps array order. A seat number missing from the array gives
                // -1, so every indexed lookup below throws and is logged.
                int myseatposition = objGameTablesViewModel.MySeatNo < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                var SeatIndex = PlayerPositionArray.IndexOf(-1);
                // Runs once per array entry. The rotating index and the sequential index both
                // advance by one each pass, so each player number and each slot value is visited
                // once.
                for (int i = 0; i < PlayerPositionArray.Count; i++)
                {
                    // The per-pass catch lets one failing seat be logged without stopping the
                    // rest. However, a throw in the switch skips both increments, so the next pass
                    // retries the same pair.
                    try
                    {
                        // The array value itself, not its position, indexes PlayerSeatCoordinate,
                        // PlayerChipCoordinate and TempPlayerDealerCoordinate.
                        SeatIndex = PlayerPositionArray[CINdex];
                        // Chooses which of the ten control sets to move by the player number at
                        // the rotating index. Values outside 1 to 10 match no case, so nothing is
                        // moved or recorded for that pass.
                        switch (PlayerPositionArray[myseatposition])
                        {
                            case 1:
                                // Copied into a local declared inside this case because the
                                // lambdas run later, during the animation. SeatIndex is declared
                                // outside the loop and would hold a later pass's value by then.
                                var XIndex1 = SeatIndex;
                                // The callback ignores the progress value v. Each time it runs, it
                                // starts a 250 ms TranslateTo toward the same fixed seat
                                // coordinate.
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player1.TranslateTo(PlayerSeatCoordinate[XIndex1].X, PlayerSeatCoordinate[XIndex1].Y, 250);
                                }, 0, 1));
                                // The chip moves to its own coordinate table, indexed by the same
                                // slot as the seat.
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip1.TranslateTo(PlayerChipCoordinate[XIndex1].X, PlayerChipCoordinate[XIndex1].Y, 250);
                                }, 0, 1));
                                // The emoji control shares the seat coordinate, so it stays over
                                // the player.
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover1.TranslateTo(PlayerSeatCoordinate[XIndex1].X, PlayerSeatCoordinate[XIndex1].Y, 250);
                                }, 0, 1));
                                // Keyed by player number, so later lookups by player find the
                                // dealer position of whatever slot that player now occupies.
                                PlayerDealerCoordinate.Add(1, TempPlayerDealerCoordinate[XIndex1]);
                                // Stores the chip's target coordinates on the chip control as soon
                                // as the move is queued, before the animation runs.
                                PlayerChip1.DefaultX = PlayerChipCoordinate[XIndex1].X;
                                PlayerChip1.DefaultY = PlayerChipCoordinate[XIndex1].Y;
                                // Overwritten only when this player is the dealer. DealerSeatNo is
                                // not reset here, so if no player is the dealer, the earlier value
                                // stays.
                                DealerSeatNo = Player1.OBJPlayerModel.IsDealer ? 1 : DealerSeatNo;

                                // Z-order by chip X. A negative X sends the player behind its
                                // siblings, a positive X brings it to the front, and X exactly 0
                                // is deferred to the completion handler. Because each RaiseChild
                                // puts its control on top, controls raised later in the loop end
                                // above earlier ones.
                                if (PlayerChip1.DefaultX < 0)
                                    playercontrolset.LowerChild(Player1);
                                else if (PlayerChip1.DefaultX == 0)
                                    firstPlayer = 1;
                                else
                                    playercontrolset.RaiseChild(Player1);

                                break;
                            // Player2's controls follow the same steps as case 1, with slot
                            // XIndex2 and key 2.
                            case 2:
                                var XIndex2 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player2.TranslateTo(PlayerSeatCoordinate[XIndex2].X, PlayerSeatCoordinate[XIndex2].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip2.TranslateTo(PlayerChipCoordinate[XIndex2].X, PlayerChipCoordinate[XIndex2].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover2.TranslateTo(PlayerSeatCoordinate[XIndex2].X, PlayerSeatCoordinate[XIndex2].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(2, TempPlayerDealerCoordinate[XIndex2]);
                                PlayerChip2.DefaultX = PlayerChipCoordinate[XIndex2].X;
                                PlayerChip2.DefaultY = PlayerChipCoordinate[XIndex2].Y;
                                DealerSeatNo = Player2.OBJPlayerModel.IsDealer ? 2 : DealerSeatNo;
                                if (PlayerChip2.DefaultX < 0)
                                    playercontrolset.LowerChild(Player2);
                                else if (PlayerChip2.DefaultX == 0)
                                    firstPlayer = 2;
                                else
                                    playercontrolset.RaiseChild(Player2);
                                break;
                            // Player3, same steps as case 1.
                            case 3:
                                var XIndex3 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player3.TranslateTo(PlayerSeatCoordinate[XIndex3].X, PlayerSeatCoordinate[XIndex3].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip3.TranslateTo(PlayerChipCoordinate[XIndex3].X, PlayerChipCoordinate[XIndex3].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover3.TranslateTo(PlayerSeatCoordinate[XIndex3].X, PlayerSeatCoordinate[XIndex3].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(3, TempPlayerDealerCoordinate[XIndex3]);
                                PlayerChip3.DefaultX = PlayerChipCoordinate[XIndex3].X;
                                PlayerChip3.DefaultY = PlayerChipCoordinate[XIndex3].Y;
                                DealerSeatNo = Player3.OBJPlayerModel.IsDealer ? 3 : DealerSeatNo;
                                if (PlayerChip3.DefaultX < 0)
                                    playercontrolset.LowerChild(Player3);
                                else if (PlayerChip3.DefaultX == 0)
                                    firstPlayer = 3;
                                else
                                    playercontrolset.RaiseChild(Player3);
                                break;
                            // Player4, same steps as case 1.
                            case 4:
                                var XIndex4 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player4.TranslateTo(PlayerSeatCoordinate[XIndex4].X, PlayerSeatCoordinate[XIndex4].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip4.TranslateTo(PlayerChipCoordinate[XIndex4].X, PlayerChipCoordinate[XIndex4].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover4.TranslateTo(PlayerSeatCoordinate[XIndex4].X, PlayerSeatCoordinate[XIndex4].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(4, TempPlayerDealerCoordinate[XIndex4]);
                                PlayerChip4.DefaultX = PlayerChipCoordinate[XIndex4].X;
                                PlayerChip4.DefaultY = PlayerChipCoordinate[XIndex4].Y;
                                DealerSeatNo = Player4.OBJPlayerModel.IsDealer ? 4 : DealerSeatNo;
                                if (PlayerChip4.DefaultX < 0)
                                    playercontrolset.LowerChild(Player4);
                                else if (PlayerChip4.DefaultX == 0)
                                    firstPlayer = 4;
                                else
                                    playercontrolset.RaiseChild(Player4);
                                break;
                            // Player5, same steps as case 1.
                            case 5:
                                var XIndex5 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player5.TranslateTo(PlayerSeatCoordinate[XIndex5].X, PlayerSeatCoordinate[XIndex5].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip5.TranslateTo(PlayerChipCoordinate[XIndex5].X, PlayerChipCoordinate[XIndex5].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover5.TranslateTo(PlayerSeatCoordinate[XIndex5].X, PlayerSeatCoordinate[XIndex5].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(5, TempPlayerDealerCoordinate[XIndex5]);
                                PlayerChip5.DefaultX = PlayerChipCoordinate[XIndex5].X;
                                PlayerChip5.DefaultY = PlayerChipCoordinate[XIndex5].Y;
                                DealerSeatNo = Player5.OBJPlayerModel.IsDealer ? 5 : DealerSeatNo;
                                if (PlayerChip5.DefaultX < 0)
                                    playercontrolset.LowerChild(Player5);
                                else if (PlayerChip5.DefaultX == 0)
                                    firstPlayer = 5;
                                else
                                    playercontrolset.RaiseChild(Player5);
                                break;
                            // Player6, same steps as case 1.
                            case 6:
                                var XIndex6 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player6.TranslateTo(PlayerSeatCoordinate[XIndex6].X, PlayerSeatCoordinate[XIndex6].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip6.TranslateTo(PlayerChipCoordinate[XIndex6].X, PlayerChipCoordinate[XIndex6].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover6.TranslateTo(PlayerSeatCoordinate[XIndex6].X, PlayerSeatCoordinate[XIndex6].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(6, TempPlayerDealerCoordinate[XIndex6]);
                                PlayerChip6.DefaultX = PlayerChipCoordinate[XIndex6].X;
                                PlayerChip6.DefaultY = PlayerChipCoordinate[XIndex6].Y;
                                DealerSeatNo = Player6.OBJPlayerModel.IsDealer ? 6 : DealerSeatNo;
                                if (PlayerChip6.DefaultX < 0)
                                    playercontrolset.LowerChild(Player6);
                                else if (PlayerChip6.DefaultX == 0)
                                    firstPlayer = 6;
                                else
                                    playercontrolset.RaiseChild(Player6);
                                break;
                            // Player7, same steps as case 1.
                            case 7:
                                var XIndex7 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player7.TranslateTo(PlayerSeatCoordinate[XIndex7].X, PlayerSeatCoordinate[XIndex7].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip7.TranslateTo(PlayerChipCoordinate[XIndex7].X, PlayerChipCoordinate[XIndex7].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover7.TranslateTo(PlayerSeatCoordinate[XIndex7].X, PlayerSeatCoordinate[XIndex7].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(7, TempPlayerDealerCoordinate[XIndex7]);
                                PlayerChip7.DefaultX = PlayerChipCoordinate[XIndex7].X;
                                PlayerChip7.DefaultY = PlayerChipCoordinate[XIndex7].Y;
                                DealerSeatNo = Player7.OBJPlayerModel.IsDealer ? 7 : DealerSeatNo;
                                if (PlayerChip7.DefaultX < 0)
                                    playercontrolset.LowerChild(Player7);
                                else if (PlayerChip7.DefaultX == 0)
                                    firstPlayer = 7;
                                else
                                    playercontrolset.RaiseChild(Player7);
                                break;
                            // Player8, same steps as case 1.
                            case 8:
                                var XIndex8 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player8.TranslateTo(PlayerSeatCoordinate[XIndex8].X, PlayerSeatCoordinate[XIndex8].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip8.TranslateTo(PlayerChipCoordinate[XIndex8].X, PlayerChipCoordinate[XIndex8].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover8.TranslateTo(PlayerSeatCoordinate[XIndex8].X, PlayerSeatCoordinate[XIndex8].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(8, TempPlayerDealerCoordinate[XIndex8]);
                                PlayerChip8.DefaultX = PlayerChipCoordinate[XIndex8].X;
                                PlayerChip8.DefaultY = PlayerChipCoordinate[XIndex8].Y;
                                DealerSeatNo = Player8.OBJPlayerModel.IsDealer ? 8 : DealerSeatNo;
                                if (PlayerChip8.DefaultX < 0)
                                    playercontrolset.LowerChild(Player8);
                                else if (PlayerChip8.DefaultX == 0)
                                    firstPlayer = 8;
                                else
                                    playercontrolset.RaiseChild(Player8);
                                break;
                            // Player9, same steps as case 1.
                            case 9:
                                var XIndex9 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player9.TranslateTo(PlayerSeatCoordinate[XIndex9].X, PlayerSeatCoordinate[XIndex9].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip9.TranslateTo(PlayerChipCoordinate[XIndex9].X, PlayerChipCoordinate[XIndex9].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover9.TranslateTo(PlayerSeatCoordinate[XIndex9].X, PlayerSeatCoordinate[XIndex9].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(9, TempPlayerDealerCoordinate[XIndex9]);
                                PlayerChip9.DefaultX = PlayerChipCoordinate[XIndex9].X;
                                PlayerChip9.DefaultY = PlayerChipCoordinate[XIndex9].Y;
                                DealerSeatNo = Player9.OBJPlayerModel.IsDealer ? 9 : DealerSeatNo;
                                if (PlayerChip9.DefaultX < 0)
                                    playercontrolset.LowerChild(Player9);
                                else if (PlayerChip9.DefaultX == 0)
                                    firstPlayer = 9;
                                else
                                    playercontrolset.RaiseChild(Player9);
                                break;
                            // Player10, same steps as case 1, which is the highest player number
                            // handled.
                            case 10:
                                var XIndex10 = SeatIndex;
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    Player10.TranslateTo(PlayerSeatCoordinate[XIndex10].X, PlayerSeatCoordinate[XIndex10].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    PlayerChip10.TranslateTo(PlayerChipCoordinate[XIndex10].X, PlayerChipCoordinate[XIndex10].Y, 250);
                                }, 0, 1));
                                animations.Add(0, 1, new Animation((v) =>
                                {
                                    EmojiMover10.TranslateTo(PlayerSeatCoordinate[XIndex10].X, PlayerSeatCoordinate[XIndex10].Y, 250);
                                }, 0, 1));
                                PlayerDealerCoordinate.Add(10, TempPlayerDealerCoordinate[XIndex10]);
                                PlayerChip10.DefaultX = PlayerChipCoordinate[XIndex10].X;
                                PlayerChip10.DefaultY = PlayerChipCoordinate[XIndex10].Y;
                                DealerSeatNo = Player10.OBJPlayerModel.IsDealer ? 10 : DealerSeatNo;
                                if (PlayerChip10.DefaultX < 0)
                                    playercontrolset.LowerChild(Player10);
                                else if (PlayerChip10.DefaultX == 0)
                                    firstPlayer = 10;
                                else
                                    playercontrolset.RaiseChild(Player10);
                                break;
                        }
                        // Both indices advance only after a switch that did not throw.
                        CINdex++;
                        myseatposition++;
                        // Wraps the rotating index so the rotation covers the entries before the
                        // local player's entry too. Example: with 4 entries starting at index 2,
                        // it visits 2, 3, 0, 1.
                        if (myseatposition >= PlayerPositionArray.Count)
                            myseatposition = 0;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTableHandVisualizer OnSetPlayerSeatControlAction1 " + ex.Message.ToString() + ex.StackTrace);
                    }
                }

                // Runs all queued moves under the name SEATCONTROLANIMATION on this page, ticking
                // every 16 ms for 800 ms with linear easing. The finish callback ignores its
                // arguments and passes the recorded firstPlayer on.
                animations.Commit(this, "SEATCONTROLANIMATION", 16, 800, Easing.Linear, (v, c) => OnCompleteSeatControlAnimation(firstPlayer, false));
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-seat loop, such as building or committing the
                // animation.
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnSetPlayerSeatControlAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region OnCompleteSeatControlAnimation
        /// <summary>
        /// Complete Seat Control Animation
        /// </summary>
        private void OnCompleteSeatControlAnimation(double v1, bool v2)
        {
            try
            {
                // A double compared against whole-number cases; 0, meaning no player had chip X 0,
                // falls to default and raises nothing.
                switch (v1)
                {
                    case 1:
                        // Raised after the animation so this control ends on top of every control
                        // raised during the loop.
                        playercontrolset.RaiseChild(Player1);
                        break;
                    case 2:
                        playercontrolset.RaiseChild(Player2);
                        break;
                    case 3:
                        playercontrolset.RaiseChild(Player3);
                        break;
                    case 4:
                        playercontrolset.RaiseChild(Player4);
                        break;
                    case 5:
                        playercontrolset.RaiseChild(Player5);
                        break;
                    case 6:
                        playercontrolset.RaiseChild(Player6);
                        break;
                    case 7:
                        playercontrolset.RaiseChild(Player7);
                        break;
                    case 8:
                        playercontrolset.RaiseChild(Player8);
                        break;
                    case 9:
                        playercontrolset.RaiseChild(Player9);
                        break;
                    case 10:
                        playercontrolset.RaiseChild(Player10);
                        break;
                    default:
                        break;
                }
                // Not awaited: the method continues at once, and the positions pass starts 1300 ms
                // later through the continuation. That is after the 800 ms animation plus the 250
                // ms moves.
                Task.Delay(1300).ContinueWith(v => SetPositionsInPlayerControl());

                // DealerSeatNo stays 0 or below when no dealer has been set, and then no dealer
                // chip is placed. This runs before the delayed positions pass.
                if (DealerSeatNo > 0)
                {
                    SetDealerChip(DealerSeatNo);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnCompleteSeatControlAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region SetPositionsInPlayerControl
        /// <summary>
        /// Set Player Postion
        /// </summary>
        public Task SetPositionsInPlayerControl()
        {
            try
            {
                if (Player1 != null)
                {
                    // If Player1's target Y is 0, this test stays false, so the 500 ms retries
                    // continue with no limit.
                    if (Player1.TranslationY != 0)
                        OnSetAllPlayerAction("SETPOSITIONS", null);
                    else
                        Task.Delay(500).ContinueWith(v => SetPositionsInPlayerControl());
                }
                else
                    Task.Delay(500).ContinueWith(v => SetPositionsInPlayerControl());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer SetPositionsInPlayerControl " + ex.Message.ToString() + ex.StackTrace);
            }
            // Returned on every path, including after a logged exception.
            return Task.CompletedTask;
        }
        #endregion

        #region GetPlayerComponent
        /// <summary>
        /// Returns Player Model
        /// </summary>
        private PlayerModel GetPlayerComponent(int SeatPosition)
        {
            PlayerModel PlayerModelObj = null;
            try
            {
                // The numbers follow the control names Player1 to Player10, the same numbering
                // used as dealer keys in the arrangement.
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
                ModCommon.TraceLog("Error GameTableHandVisualizer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
            }
            return PlayerModelObj;
        }
        /// <summary>
        /// Same mapping as GetPlayerComponent, but returns the control itself. Numbers outside 1 to
        /// 10 give null.
        /// </summary>
        private CSTVisualizerPlayerControl GetPlayerComponent2(int SeatPosition)
        {
            CSTVisualizerPlayerControl PlayerModelObj = null;
            try
            {
                // No members are dereferenced here, so an unmatched number is the only case that
                // returns null.
                switch (SeatPosition)
                {
                    case 1: PlayerModelObj = Player1; break;
                    case 2: PlayerModelObj = Player2; break;
                    case 3: PlayerModelObj = Player3; break;
                    case 4: PlayerModelObj = Player4; break;
                    case 5: PlayerModelObj = Player5; break;
                    case 6: PlayerModelObj = Player6; break;
                    case 7: PlayerModelObj = Player7; break;
                    case 8: PlayerModelObj = Player8; break;
                    case 9: PlayerModelObj = Player9; break;
                    case 10: PlayerModelObj = Player10; break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
            }
            // Null for any seat number without a matching case.
            return PlayerModelObj;
        }
        #endregion

        #endregion
    }
}
