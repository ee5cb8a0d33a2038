/*
 * Per-seat animation helpers for the ten player seats of the Cobra table. Each
 * ChangeSeatArrangementN slides PlayerN, and each ForAddingRecognisationN slides EmojiMoverN, to
 * PlayerSeatCoordinate[Pos] over 250 ms. Player moves use linear easing; emoji moves use the
 * default easing. The translations are started but not awaited, so each method returns at once
 * while the move continues. PlayerAnimation fades a seat control, and isFull reports whether the
 * table's player limit is ten or more.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        #region Seat Arrangement
        /// <summary>
        /// Slides seat 1's control to slot Pos over 250 ms. A Pos outside the array throws, is
        /// logged, and the control stays where it is.
        /// </summary>
        private void ChangeSeatArrangement1(int Pos)
        {
            try
            {
                // TranslateTo animates TranslationX and TranslationY, so the coordinate is an
                // offset from where layout placed the control, not a page position.
                Player1.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement1 " + ex.Message);
            }
        }

        /// <summary>
        /// Moves seat 1's emoji image to the same slot coordinate, so an emoji lands where the seat
        /// move for that slot would send a control.
        /// </summary>
        private void ForAddingRecognisation1(int Pos)
        {
            try
            {
                // No easing argument is given, so the default easing applies, unlike the linear
                // seat move.
                EmojiMover1.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation1 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 2 version of the seat move. Pos picks the target slot independently of the seat
        /// number; for example, Pos 0 sends Player2 to the first coordinate.
        /// </summary>
        private void ChangeSeatArrangement2(int Pos)
        {
            try
            {
                // The returned task is dropped, so a later call starts a new move from wherever
                // the control is at that moment.
                Player2.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement2 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 2 uses the same slot table as the seat moves.
        /// </summary>
        private void ForAddingRecognisation2(int Pos)
        {
            try
            {
                EmojiMover2.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation2 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 3 move, the same 250 ms linear slide.
        /// </summary>
        private void ChangeSeatArrangement3(int Pos)
        {
            try
            {
                Player3.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement3 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 3 slide. Any exception, including one from a missing image, is logged and
        /// swallowed.
        /// </summary>
        private void ForAddingRecognisation3(int Pos)
        {
            try
            {
                EmojiMover3.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation3 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 4 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement4(int Pos)
        {
            try
            {
                Player4.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement4 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 4 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation4(int Pos)
        {
            try
            {
                EmojiMover4.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation4 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 5 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement5(int Pos)
        {
            try
            {
                Player5.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement5 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 5 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation5(int Pos)
        {
            try
            {
                EmojiMover5.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation5 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 6 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement6(int Pos)
        {
            try
            {
                Player6.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement6 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 6 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation6(int Pos)
        {
            try
            {
                EmojiMover6.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation6 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 7 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement7(int Pos)
        {
            try
            {
                Player7.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement7 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 7 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation7(int Pos)
        {
            try
            {
                EmojiMover7.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation7 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 8 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement8(int Pos)
        {
            try
            {
                Player8.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement8 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 8 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation8(int Pos)
        {
            try
            {
                EmojiMover8.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation8 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 9 move to slot Pos.
        /// </summary>
        private void ChangeSeatArrangement9(int Pos)
        {
            try
            {
                Player9.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement9 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 9 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation9(int Pos)
        {
            try
            {
                EmojiMover9.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation9 " + ex.Message);
            }
        }
        /// <summary>
        /// Seat 10 move. PlayerSeatCoordinate needs an entry for every Pos any caller passes, or
        /// the move is only logged.
        /// </summary>
        private void ChangeSeatArrangement10(int Pos)
        {
            try
            {
                Player10.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ChangeSeatArrangement10 " + ex.Message);
            }
        }

        /// <summary>
        /// Emoji 10 slide to slot Pos.
        /// </summary>
        private void ForAddingRecognisation10(int Pos)
        {
            try
            {
                EmojiMover10.TranslateTo(PlayerSeatCoordinate[Pos].X, PlayerSeatCoordinate[Pos].Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-ForAddingRecognisation10 " + ex.Message);
            }
        }
        /// <summary>
        /// Fades a seat out and back in as v goes from 0 to 1.
        /// </summary>
        private void PlayerAnimation(ref CobraSubViews.CSTCobraPlayerControl Player, double v, int SeatNo)
        {
            try
            {
                // Opacity is |1 − 2v|. It falls from 1 at v = 0 to 0 at v = 0.5 and returns to 1
                // at v = 1; for example, v = 0.25 gives 0.5.
                Player.Opacity = Math.Abs(1 - (2 * v));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-PlayerAnimation " + ex.Message);
            }
        }

        private bool isFull
        {
            // With no view model the result is false. A limit of 10 gives true and 9 gives false.
            get { return ObjGameTablesViewModel != null && Convert.ToInt32(ObjGameTablesViewModel.Maxplayers) >= 10; }
        }
        #endregion
    }
}
