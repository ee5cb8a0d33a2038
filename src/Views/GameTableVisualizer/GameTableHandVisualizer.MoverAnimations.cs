namespace BraroDex.Views.GameTableVisualizer
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
    using BraroDex.Models;
    using Xamarin.Forms;
	public partial class GameTableHandVisualizer : ContentPage, IDisposable
	{
        /// <summary>
        /// For each argument from 1 to the number of seat entries, slides the matching SidePot view
        /// toward that seat's chip location. A value of 0 or one out of range leaves that pot
        /// untouched. SidePot6 to SidePot9 are animated on every call, whatever the arguments.
        /// Nothing is awaited, so the returned task is already complete when the 250 ms animations
        /// start.
        /// </summary>
        private async Task PlaySidePotMover(int card1,int card2,int card3,int card4,int card5)
        {

            // card1 is a one-based seat number: the entry looked up is the one with PlayerNo ==
            // card1 - 1.
            if (card1 > 0 && card1 <= objGameTablesViewModel.objPlayerCoordinatesVM.Count)
            {
                // The inner assignment stores the query result in x before the test. A missing
                // seat yields 0 through DefaultIfEmpty, and a stored X of exactly 0 is treated the
                // same way. Both fall back to 320. If several entries match, the first is used.
                double x = (x = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == card1 - 1)
                .Select(s => s.TableChipsDisplayLocation.X)
                .DefaultIfEmpty()
                .FirstOrDefault()) == 0 ? 320 : x;
                // Target X is half the seat's chip X, and target Y is 40 below the pot's current
                // layout Y. Example: a chip X of 500 gives 250, and a missing seat gives 320 / 2 =
                // 160.
                PlayerChipCoOrdinates PlayerChipLocation1 = new PlayerChipCoOrdinates {
                    X = x / 2,
                    Y = SidePot1.Y + 40
                };
                // Any exception from starting the animation is dropped, so the remaining pots are
                // still processed.
                try
                {
                    // Each tick of this 250 ms animation calls TranslateTo toward the same target,
                    // and each of those calls is itself 250 ms long. Starting an animation under a
                    // name already running on the same view replaces the running one, so a
                    // repeated call restarts the move.
                    this.SidePot1
                    .Animate("EMOJIMOVERANIM11", new Animation(v => this.SidePot1.TranslateTo(PlayerChipLocation1.X, PlayerChipLocation1.Y, 250), 0, 1, null, null), 250, 1);
                }
                catch (Exception ex)
                {

                }
            }
            // Same steps as for card1, applied to card2 and SidePot2.
            if (card2 > 0 && card2 <= objGameTablesViewModel.objPlayerCoordinatesVM.Count)
            {
                double x = (x = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == card2 - 1)
                .Select(s => s.TableChipsDisplayLocation.X)
                .DefaultIfEmpty()
                .FirstOrDefault()) == 0 ? 320 : x;
                PlayerChipCoOrdinates PlayerChipLocation2 = new PlayerChipCoOrdinates {
                    X = x / 2,
                    Y = SidePot2.Y + 40
                };
                try
                {
                    this.SidePot2
                    .Animate("EMOJIMOVERANIM22", new Animation(v => this.SidePot2.TranslateTo(PlayerChipLocation2.X, PlayerChipLocation2.Y, 250), 0, 1, null, null), 250, 1);
                }
                catch (Exception ex)
                {

                }
            }
            if (card3 > 0 && card3 <= objGameTablesViewModel.objPlayerCoordinatesVM.Count)
            {
                double x = (x = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == card3 - 1)
                .Select(s => s.TableChipsDisplayLocation.X)
                .DefaultIfEmpty()
                .FirstOrDefault()) == 0 ? 320 : x;
                PlayerChipCoOrdinates PlayerChipLocation3 = new PlayerChipCoOrdinates {
                    X = x / 2,
                    Y = SidePot3.Y + 40
                };
                try
                {
                    this.SidePot3
                    .Animate("EMOJIMOVERANIM33", new Animation(v => this.SidePot3.TranslateTo(PlayerChipLocation3.X, PlayerChipLocation3.Y, 250), 0, 1, null, null), 250, 1);
                }
                catch (Exception ex)
                {

                }
            }
            if (card4 > 0 && card4 <= objGameTablesViewModel.objPlayerCoordinatesVM.Count)
            {
                double x = (x = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == card4 - 1)
                .Select(s => s.TableChipsDisplayLocation.X)
                .DefaultIfEmpty()
                .FirstOrDefault()) == 0 ? 320 : x;
                PlayerChipCoOrdinates PlayerChipLocation4 = new PlayerChipCoOrdinates {
                    X = x / 2,
                    Y = SidePot4.Y + 40
                };
                try
                {
                    this.SidePot4
                    .Animate("EMOJIMOVERANIM44", new Animation(v => this.SidePot4.TranslateTo(PlayerChipLocation4.X, PlayerChipLocation4.Y, 250), 0, 1, null, null), 250, 1);
                }
                catch (Exception ex)
                {

                }
            }
            if (card5 > 0 && card5 <= objGameTablesViewModel.objPlayerCoordinatesVM.Count)
            {
                double x = (x = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == card5 - 1)
                .Select(s => s.TableChipsDisplayLocation.X)
                .DefaultIfEmpty()
                .FirstOrDefault()) == 0 ? 320 : x;
                PlayerChipCoOrdinates PlayerChipLocation5 = new PlayerChipCoOrdinates {
                    X = x / 2,
                    Y = SidePot5.Y + 40
                };
                try
                {
                    this.SidePot5
                    .Animate("EMOJIMOVERANIM55", new Animation(v => this.SidePot5.TranslateTo(PlayerChipLocation5.X, PlayerChipLocation5.Y, 250), 0, 1, null, null), 250, 1);
                }
                catch (Exception ex)
                {

                }
            }

            // These four targets are the pots' own layout X and Y, used as translation offsets.
            // They depend on no argument and no seat lookup.
            PlayerChipCoOrdinates PlayerChipLocation6 = new PlayerChipCoOrdinates {
                X = SidePot6.X,
                Y = SidePot6.Y
            };
            PlayerChipCoOrdinates PlayerChipLocation7 = new PlayerChipCoOrdinates {
                X = SidePot7.X,
                Y = SidePot7.Y
            };
            PlayerChipCoOrdinates PlayerChipLocation8 = new PlayerChipCoOrdinates {
                X = SidePot8.X,
                Y = SidePot8.Y
            };
            PlayerChipCoOrdinates PlayerChipLocation9 = new PlayerChipCoOrdinates {
                X = SidePot9.X,
                Y = SidePot9.Y
            };

            // Each pot has its own try block, so a failure on one does not skip the others.
            try
            {
                this.SidePot6
                .Animate("EMOJIMOVERANIM66", new Animation(v => this.SidePot6.TranslateTo(PlayerChipLocation6.X, PlayerChipLocation6.Y, 250), 0, 1, null, null), 250, 1);
            }
            catch (Exception ex)
            {

            }
            try
            {
                this.SidePot7
                .Animate("EMOJIMOVERANIM77", new Animation(v => this.SidePot7.TranslateTo(PlayerChipLocation7.X, PlayerChipLocation7.Y, 250), 0, 1, null, null), 250, 1);
            }
            catch (Exception ex)
            {

            }
            try
            {
                this.SidePot8
                .Animate("EMOJIMOVERANIM88", new Animation(v => this.SidePot8.TranslateTo(PlayerChipLocation8.X, PlayerChipLocation8.Y, 250), 0, 1, null, null), 250, 1);
            }
            catch (Exception ex)
            {

            }
            try
            {
                this.SidePot9
                .Animate("EMOJIMOVERANIM99", new Animation(v => this.SidePot9.TranslateTo(PlayerChipLocation9.X, PlayerChipLocation9.Y, 250), 0, 1, null, null), 250, 1);
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Moves an emoji image from seat cmdArray[1] to seat cmdArray[2], using the EmojiMover
        /// image picked by the sender number (0 to 9 map to EmojiMover1 to EmojiMover10). cmdArray
        /// must hold at least three entries, and entries 1 and 2 must convert to Int32. An index or
        /// format error here is thrown before the switch, outside any try. Nothing happens when
        /// there is no view model.
        /// </summary>
        private async Task PlayEmojiMover(string[] cmdArray)
        {
            if (objGameTablesViewModel != null)
            {

                // Set before any lookup. This method never sets it back to false, even when the
                // sender number matches no case.
                objGameTablesViewModel.MoverVisibility = true;
                PlayerChipCoOrdinates SenderLocation = new PlayerChipCoOrdinates {
                    X = 0,
                    Y = 0
                };
                PlayerChipCoOrdinates ReceiverLocation = new PlayerChipCoOrdinates {
                    X = 0,
                    Y = 0
                };
                // A sender number below the entry count is matched directly against PlayerNo. Any
                // other number falls back to the last entry's TableChipsSpin point, and that
                // fallback throws when the list is empty.
                if (Convert.ToInt32(cmdArray[1]) < objGameTablesViewModel.objPlayerCoordinatesVM.Count)
                {
                    // SingleOrDefault gives 0 when no entry has this PlayerNo and throws if two
                    // entries share it. A negative number passes the range test and ends up at
                    // 0,0.
                    SenderLocation.X = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == Convert.ToInt32(cmdArray[1])).Select(s => s.TableChipsDisplayLocation.X).SingleOrDefault();
                    SenderLocation.Y = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == Convert.ToInt32(cmdArray[1])).Select(s => s.TableChipsDisplayLocation.Y).SingleOrDefault();
                }
                else
                {
                    SenderLocation.X = objGameTablesViewModel.objPlayerCoordinatesVM.Last().TableChipsSpin.X;
                    SenderLocation.Y = objGameTablesViewModel.objPlayerCoordinatesVM.Last().TableChipsSpin.Y;
                }
                // The receiver is matched one-based (PlayerNo == cmdArray[2] - 1), unlike the
                // sender. Example with 6 entries: receiver "3" uses PlayerNo 2. Receiver "0" looks
                // for PlayerNo -1 and lands at 0,0. Receiver "6" falls back to the last entry's
                // TableChipsSpin.
                if (Convert.ToInt32(cmdArray[2]) < objGameTablesViewModel.objPlayerCoordinatesVM.Count)
                {
                    ReceiverLocation.X = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == Convert.ToInt32(cmdArray[2]) - 1).Select(s => s.TableChipsDisplayLocation.X).SingleOrDefault();
                    ReceiverLocation.Y = objGameTablesViewModel.objPlayerCoordinatesVM.Where(s => s.PlayerNo == Convert.ToInt32(cmdArray[2]) - 1).Select(s => s.TableChipsDisplayLocation.Y).SingleOrDefault();
                }
                else
                {
                    ReceiverLocation.X = objGameTablesViewModel.objPlayerCoordinatesVM.Last().TableChipsSpin.X;
                    ReceiverLocation.Y = objGameTablesViewModel.objPlayerCoordinatesVM.Last().TableChipsSpin.Y;
                }
                // The sender number chooses the image, so two emojis from the same sender share
                // one image. A later commit under the same name on that image replaces the running
                // move.
                switch (Convert.ToInt32(cmdArray[1]))
                {
                    case 0:
                        {
                            // One 250 ms animation at 16 ms per frame sets the image visible and
                            // moves its translation from the sender offset to the receiver offset.
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover1.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover1.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover1.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover1, "EMOJIMOVER1", 16, 250);
                            // ContinueWith is given no scheduler argument, so this code does not
                            // itself post the body back to the UI thread. The method resumes only
                            // after the body ends. An exception inside it is swallowed, and the
                            // steps after the failing one are not run. The order is: hide the
                            // image, blank its bound source, notify the receiver's player control,
                            // then move the image back to the sender offset.
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover1.Animate("EMOJIMOVERANIM11", new Animation(v => this.EmojiMover1.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
                                    // Passes the receiver number exactly as given, not the
                                    // minus-one value used for its location lookup.
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    // Leaves the image translated to the sender offset. The next
                                    // send from this seat sets the translation from the sender
                                    // coordinates again on its first frame.
                                    this.EmojiMover1.Animate("EMOJIMOVERTRANLATERE1", new Animation(v => this.EmojiMover1.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    // Same sequence as case 0, for EmojiMover2 and EmojiMoverSrc2.
                    case 1:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover2.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover2.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover2.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover2, "EMOJIMOVER2", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover2.Animate("EMOJIMOVERANIM22", new Animation(v => this.EmojiMover2.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover2.Animate("EMOJIMOVERTRANLATERE", new Animation(v => this.EmojiMover2.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 2:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover3.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover3.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover3.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover3, "EMOJIMOVER3", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover3.Animate("EMOJIMOVERANIM33", new Animation(v => this.EmojiMover3.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover3.Animate("EMOJIMOVERTRANLATERE3", new Animation(v => this.EmojiMover3.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 3:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover4.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover4.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover4.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover4, "EMOJIMOVER4", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover4.Animate("EMOJIMOVERANIM44", new Animation(v => this.EmojiMover4.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover4.Animate("EMOJIMOVERTRANLATERE4", new Animation(v => this.EmojiMover4.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 4:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover5.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover5.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover5.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover5, "EMOJIMOVER5", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover5.Animate("EMOJIMOVERANIM55", new Animation(v => this.EmojiMover5.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover5.Animate("EMOJIMOVERTRANLATERE5", new Animation(v => this.EmojiMover5.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 5:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover6.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover6.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover6.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover6, "EMOJIMOVER6", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover6.Animate("EMOJIMOVERANIM66", new Animation(v => this.EmojiMover6.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover6.Animate("EMOJIMOVERTRANLATERE6", new Animation(v => this.EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 6:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover7.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover7.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover7.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover7, "EMOJIMOVER7", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover7.Animate("EMOJIMOVERANIM77", new Animation(v => this.EmojiMover7.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover7.Animate("EMOJIMOVERTRANLATERE7", new Animation(v => this.EmojiMover7.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 7:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover8.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover8.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover8.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover8, "EMOJIMOVER8", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover8.Animate("EMOJIMOVERANIM88", new Animation(v => this.EmojiMover8.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover8.Animate("EMOJIMOVERTRANLATERE8", new Animation(v => this.EmojiMover8.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    case 8:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover9.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover9.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover9.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover9, "EMOJIMOVER9", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover9.Animate("EMOJIMOVERANIM99", new Animation(v => this.EmojiMover9.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover9.Animate("EMOJIMOVERTRANLATERE9", new Animation(v => this.EmojiMover9.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                    // Case 9 is the last image. A sender number of 10 or more, or a negative one,
                    // runs no animation and makes no NotifyPlayerControl call.
                    case 9:
                        {
                            Animation moveAnimation = new Animation();
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover10.IsVisible = true, 0, 1));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover10.TranslationX = v, SenderLocation.X, ReceiverLocation.X));
                            moveAnimation.Add(0, 1, new Animation(v => this.EmojiMover10.TranslationY = v, SenderLocation.Y, ReceiverLocation.Y));
                            moveAnimation.Commit(this.EmojiMover10, "EMOJIMOVER10", 16, 250);
                            await Task.Delay(250).ContinueWith(t =>
                            {
                                try
                                {
                                    this.EmojiMover10.Animate("EMOJIMOVERANIM1110", new Animation(v => this.EmojiMover10.IsVisible = false, 0, 1), 1, 1);
                                    objGameTablesViewModel.EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
                                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                                    this.EmojiMover10.Animate("EMOJIMOVERTRANLATERE110", new Animation(v => this.EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception)
                                {
                                }
                            });
                            break;
                        }
                }

            }
        }
	}
}
