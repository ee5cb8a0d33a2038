/*
 * Moves the seated player views and their emoji overlays, and plays a sent emoji on one seat's
 * overlay, on the Cobra game table page. Both methods take numeric strings out of a command array
 * and index into the per-seat views numbered 1 to 10. PlayerWinAnimations also indexes
 * PlayerSeatCoordinate. Neither method awaits the animations it starts, so each call returns
 * before the motion ends. The emoji path shows one overlay, then in a queued continuation hides
 * it, blanks its image in the view model, notifies objBaseGameTable and sends the overlay back
 * toward the sender's position.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Turns seat numbers in cmdarray into target coordinates and starts every move at once.
        /// Index 2 and index 3 are read in every case, and isFull decides how many further entries
        /// are read. There is no try block here, so a bad number or a short array throws to the
        /// caller.
        /// </summary>
        public void PlayerWinAnimations(string[] cmdarray, Boolean flag)
        {
            // Convert.ToInt32 throws FormatException for text that is not an integer and returns 0
            // for a null entry. An index past the array's end throws IndexOutOfRangeException.
            int Pos2 = Convert.ToInt32(cmdarray[2]);
            int Pos3 = Convert.ToInt32(cmdarray[3]);
            int Pos4;
            int Pos5;
            int Pos6;
            int Pos7;
            int Pos8;
            int Pos9;
            int Pos10;
            // A full table reads seven more seats from indices 4 to 10. For example, {…, "2", "3",
            // "4", "5", "6", "7", "8", "9", "0"} gives Pos3 = 3 through Pos10 = 0.
            if (isFull)
            {
                Pos4 = Convert.ToInt32(cmdarray[4]);
                Pos5 = Convert.ToInt32(cmdarray[5]);
                Pos6 = Convert.ToInt32(cmdarray[6]);
                Pos7 = Convert.ToInt32(cmdarray[7]);
                Pos8 = Convert.ToInt32(cmdarray[8]);
                Pos9 = Convert.ToInt32(cmdarray[9]);
                Pos10 = Convert.ToInt32(cmdarray[10]);
            }
            else
            {
                // The short form reads indices 3 to 6, so index 3 feeds both Pos3 and Pos4. With
                // {…, "2", "5", "6", "7", "8"}, Pos3 = 5, Pos4 = 5, Pos5 = 6, Pos6 = 7 and Pos7 =
                // 8.
                Pos4 = Convert.ToInt32(cmdarray[3]);
                Pos5 = Convert.ToInt32(cmdarray[4]);
                Pos6 = Convert.ToInt32(cmdarray[5]);
                Pos7 = Convert.ToInt32(cmdarray[6]);
                // Seats 8 to 10 are not read on a smaller table, so their views are sent to
                // PlayerSeatCoordinate[0].
                Pos8 = 0;
                Pos9 = 0;
                Pos10 = 0;
            }

            // The callback overload runs the lambda from 0 to 1 over the default length, so
            // TranslationX ends at 1. Player1 and Player2 are not moved to a seat coordinate.
            Player1.Animate("It3", v => Player1.TranslationX = v, 0, 1);
            // Start and end are both 0. The callback only sets IsVisible to true, which makes the
            // overlay visible on its first tick.
            EmojiMover1.Animate("Mn", v => EmojiMover1.IsVisible = true, 0, 0);

            Player2.Animate("It4", v => Player2.TranslationX = v, 0, 1);
            EmojiMover2.Animate("Mn1", v => EmojiMover2.IsVisible = true, 0, 0);

            // TranslateTo returns a task that is not awaited, so players 3 to 10 all move together
            // over 250 ms. Each Pos value must be a valid index into PlayerSeatCoordinate.
            Player3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250, Easing.Linear);
            // The overlay goes to the same target as its player with default easing, so the two
            // arrive together.
            EmojiMover3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250);
            Player4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250, Easing.Linear);
            EmojiMover4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250);
            Player5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250, Easing.Linear);
            EmojiMover5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250);
            Player6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250, Easing.Linear);
            EmojiMover6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250);
            Player7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250, Easing.Linear);
            EmojiMover7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250);
            Player8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250, Easing.Linear);
            EmojiMover8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250);
            Player9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250, Easing.Linear);
            EmojiMover9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250);
            Player10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250, Easing.Linear);
            EmojiMover10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250);
        }

        /// <summary>
        /// Guard read by EmojiSelectionAnimation. An emoji is played only while this is false. The
        /// method sets it back to false when it ends, either normally or through its catch.
        /// </summary>
        Boolean isEmojiInProgress = false;

        /// <summary>
        /// Plays the emoji for the seat named in cmdArray[1] and reports it to objBaseGameTable
        /// with the seat number in cmdArray[2]. The body has no await, so it runs to the end on the
        /// calling thread and returns a completed task. Errors raised before the switch ends are
        /// logged by the outer catch.
        /// </summary>
        public async Task EmojiSelectionAnimation(string[] cmdArray, PlayerChipCoOrdinates SenderLocation)
        {
            try
            {
                // When the flag is set, the call does nothing and the flag is left unchanged.
                if (!isEmojiInProgress)
                {
                    // The seat key must match the text "1" to "10" exactly. Any other value, such
                    // as "0", "11" or " 1", matches no case, so nothing is shown and only the flag
                    // reset below runs.
                    switch (cmdArray[1])
                    {
                        case "1":
                            // This makes the overlay visible through the callback overload with
                            // the default length.
                            EmojiMover1.Animate("EMOJIMOVERANIM11", v => EmojiMover1.IsVisible = true, 0, 1);
                            // The delay of 0 completes at once, and ContinueWith queues the body
                            // on the current task scheduler, so it runs after this method returns
                            // and may run off the UI thread. Exceptions in it are swallowed by its
                            // own catch and never reach the outer one.
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    // This reuses the handle name of the show animation.
                                    // Xamarin.Forms aborts a running animation with the same name
                                    // on the same view, so the hide replaces the show. Rate 1 and
                                    // length 1 make the hide near instant.
                                    EmojiMover1.Animate("EMOJIMOVERANIM11", new Animation(v => EmojiMover1.IsVisible = false, 0, 1), 1, 1);
                                    // This clears the overlay's image through the view model
                                    // binding, so the emoji picture does not remain when the
                                    // overlay is shown again.
                                    ObjGameTablesViewModel.EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
                                    // The null-conditional skips the whole call when
                                    // objBaseGameTable is null, and Convert.ToInt32 on cmdArray[2]
                                    // is then not run either. The full array is passed on with the
                                    // "EMOJI" tag.
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    // The Animation callback starts a 250 ms TranslateTo toward
                                    // SenderLocation on each tick of a 1 ms animation. This moves
                                    // the now hidden overlay back to the sender's position.
                                    EmojiMover1.Animate("EMOJIMOVERTRANLATERE1", new Animation(v => EmojiMover1.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        // Cases 2 to 10 repeat case 1 for their own overlay and EmojiMoverSrc
                        // property. Only the animation handle names differ.
                        case "2":
                            EmojiMover2.Animate("EMOJIMOVERANIM22", v => EmojiMover2.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover2.Animate("EMOJIMOVERANIM22", new Animation(v => EmojiMover2.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover2.Animate("EMOJIMOVERTRANLATERE", new Animation(v => EmojiMover2.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "3":
                            EmojiMover3.Animate("EMOJIMOVERANIM33", v => EmojiMover3.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover3.Animate("EMOJIMOVERANIM33", new Animation(v => EmojiMover3.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover3.Animate("EMOJIMOVERTRANLATERE3", new Animation(v => EmojiMover3.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "4":
                            EmojiMover4.Animate("EMOJIMOVERANIM44", v => EmojiMover4.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover4.Animate("EMOJIMOVERANIM44", new Animation(v => EmojiMover4.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover4.Animate("EMOJIMOVERTRANLATERE4", new Animation(v => EmojiMover4.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "5":
                            EmojiMover5.Animate("EMOJIMOVERANIM55", v => EmojiMover5.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover5.Animate("EMOJIMOVERANIM55", new Animation(v => EmojiMover5.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover5.Animate("EMOJIMOVERTRANLATERE5", new Animation(v => EmojiMover5.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "6":
                            EmojiMover6.Animate("EMOJIMOVERANIM66", v => EmojiMover6.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover6.Animate("EMOJIMOVERANIM66", new Animation(v => EmojiMover6.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover6.Animate("EMOJIMOVERTRANLATERE6", new Animation(v => EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "7":
                            EmojiMover7.Animate("EMOJIMOVERANIM77", v => EmojiMover7.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover7.Animate("EMOJIMOVERANIM77", new Animation(v => EmojiMover7.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover7.Animate("EMOJIMOVERTRANLATERE7", new Animation(v => EmojiMover7.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "8":
                            EmojiMover8.Animate("EMOJIMOVERANIM88", v => EmojiMover8.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover8.Animate("EMOJIMOVERANIM88", new Animation(v => EmojiMover8.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover8.Animate("EMOJIMOVERTRANLATERE8", new Animation(v => EmojiMover8.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        case "9":
                            EmojiMover9.Animate("EMOJIMOVERANIM99", v => EmojiMover9.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover9.Animate("EMOJIMOVERANIM99", new Animation(v => EmojiMover9.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover9.Animate("EMOJIMOVERTRANLATERE9", new Animation(v => EmojiMover9.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        // The key "10" is matched as a whole string, so it does not collide with
                        // case "1".
                        case "10":
                            EmojiMover10.Animate("EMOJIMOVERANIM1010", v => EmojiMover10.IsVisible = true, 0, 1);
                            Task.Delay(0).ContinueWith(task =>
                            {
                                try
                                {
                                    EmojiMover10.Animate("EMOJIMOVERANIM1010", new Animation(v => EmojiMover10.IsVisible = false, 0, 1), 1, 1);
                                    ObjGameTablesViewModel.EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    EmojiMover10.Animate("EMOJIMOVERTRANLATERE10", new Animation(v => EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                    }
                    // This runs as soon as the continuation is queued, before it has run, so the
                    // flag does not cover the hide, the notify or the move back.
                    isEmojiInProgress = false;
                }
            }
            catch (Exception ex)
            {
                // This clears the guard after a failure so that later calls are not blocked, then
                // writes the exception to the console instead of rethrowing it.
                isEmojiInProgress = false;
                Console.WriteLine(ex);
            }
        }
    }
}
