/*
 * Animates the pot to the winners at the end of a hand. With a split count of 0 or 1, the main pot
 * chip is set to ObjMainPot and slides to the winning seat's chip location in 300 ms. Otherwise,
 * each entry of splitPotList pairs a seat with its share: that seat's player chip moves to the
 * main pot, takes the share and travels out to the seat, all within one 1.5 s animation. Both
 * paths commit on MainPot and finish with OnCompleteMovePotToWinner(0, false).
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Timers;
using BraroDex.ApiManager;
using BraroDex.Services;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using Xamarin.Essentials;
using Plugin.SimpleAudioPlayer;

using Lottie.Forms;
using Plugin.Media;
using Plugin.Share;
using BraroDex.Views.GameTables;
using BraroDex.Views.Transfer;
using ScanbotSDK.Xamarin.Forms;
using System.Xml.Linq;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        #region Mehod Move Pot 2

        async void MovePotToWinner(object seatNumber)
        {
            try
            {
                Animation animation;
                // One Animation collects every child move so they all run under a single Commit.
                animation = new Animation();
                //Below Line is added to resolve the chip count not being updated
                if (SplitPotCount == 1 || SplitPotCount == 0)
                {
                    objGameTablesViewModel.PotValue = (float)ObjMainPot;
                    (MainPot).PlayerChipValue = (float)ObjMainPot;
                    // The boxed seat number must be an Int32. Any other type throws on this cast,
                    // and the catch logs it after the pot value is already set but before anything
                    // moves.
                    PlayerChipCoOrdinates toValue = GetChipLocation((Int32)seatNumber);
                    // The X and Y moves share the whole 0 to 1 span from the chip's current
                    // translation, so the chip travels in a straight line to the seat.
                    animation.Add(0, 1, new Animation(v => MainPot.TranslationX = v, MainPot.TranslationX, toValue.X));
                    animation.Add(0, 1, new Animation(v => MainPot.TranslationY = v, MainPot.TranslationY, toValue.Y));
                    PlayGameTableSound("Pot");
                    // Runs in 16 ms steps over 300 ms. The finish callback ignores whether the
                    // animation was cancelled, so OnCompleteMovePotToWinner runs either way.
                    animation.Commit(this.MainPot, "MovePotToWinner", 16, 300, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }
                else
                {
                    // A key outside 1 to 10 matches no case and adds no move. The sound and the
                    // pot reset below still run for it.
                    foreach (KeyValuePair<Int32, float> kvp in splitPotList)
                    {
                        switch (kvp.Key)
                        {
                            case 1:
                                PlayerChipCoOrdinates playerOut1 = GetChipLocation(kvp.Key);
                                // During the first 15 % the seat's chip goes from where it is to
                                // the main pot, using the child's own CubicOut easing inside that
                                // slice.
                                animation.Add(0, .15, new Animation(v => PlayerChip1.TranslationX = v, PlayerChip1.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip1.TranslationY = v, PlayerChip1.TranslationY, MainPot.TranslationY, Easing.CubicOut));
                                // The share is shown on the chip while the animation is being
                                // built, before the chip has moved.
                                PlayerChip1.PlayerChipValue = kvp.Value;
                                // From 20 % to the end the chip travels from the main pot to its
                                // seat, leaving a 5 % pause at the pot. Example: over 1500 ms that
                                // is 225 ms in, 75 ms pause and 1200 ms out. The pot's translation
                                // is read now, not when the move starts.
                                animation.Add(0.20, 1, new Animation(v => PlayerChip1.TranslationX = v, MainPot.TranslationX, playerOut1.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip1.TranslationY = v, MainPot.TranslationY, playerOut1.Y, Easing.CubicOut));
                                break;
                            // Seats 2 to 7 repeat the in, pause and out pattern with their own
                            // chip.
                            case 2:
                                PlayerChipCoOrdinates playerOut2 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip2.TranslationX = v, PlayerChip2.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip2.TranslationY = v, PlayerChip2.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip2.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip2.TranslationX = v, MainPot.TranslationX, playerOut2.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip2.TranslationY = v, MainPot.TranslationY, playerOut2.Y, Easing.CubicOut));
                                break;
                            case 3:
                                PlayerChipCoOrdinates playerOut3 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip3.TranslationX = v, PlayerChip3.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip3.TranslationY = v, PlayerChip3.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip3.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip3.TranslationX = v, MainPot.TranslationX, playerOut3.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip3.TranslationY = v, MainPot.TranslationY, playerOut3.Y, Easing.CubicOut));
                                break;
                            case 4:
                                PlayerChipCoOrdinates playerOut4 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip4.TranslationX = v, PlayerChip4.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip4.TranslationY = v, PlayerChip4.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip4.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip4.TranslationX = v, MainPot.TranslationX, playerOut4.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip4.TranslationY = v, MainPot.TranslationY, playerOut4.Y, Easing.CubicOut));
                                break;
                            case 5:
                                PlayerChipCoOrdinates playerOut5 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip5.TranslationX = v, PlayerChip5.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip5.TranslationY = v, PlayerChip5.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip5.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip5.TranslationX = v, MainPot.TranslationX, playerOut5.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip5.TranslationY = v, MainPot.TranslationY, playerOut5.Y, Easing.CubicOut));
                                break;
                            case 6:
                                PlayerChipCoOrdinates playerOut6 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip6.TranslationX = v, PlayerChip6.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip6.TranslationY = v, PlayerChip6.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip6.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip6.TranslationX = v, MainPot.TranslationX, playerOut6.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip6.TranslationY = v, MainPot.TranslationY, playerOut6.Y, Easing.CubicOut));
                                break;
                            case 7:
                                PlayerChipCoOrdinates playerOut7 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip7.TranslationX = v, PlayerChip7.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip7.TranslationY = v, PlayerChip7.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip7.PlayerChipValue = kvp.Value;

                                animation.Add(0.20, 1, new Animation(v => PlayerChip7.TranslationX = v, MainPot.TranslationX, playerOut7.X, Easing.CubicOut));
                                animation.Add(0.20, 1, new Animation(v => PlayerChip7.TranslationY = v, MainPot.TranslationY, playerOut7.Y, Easing.CubicOut));
                                break;
                            case 8:
                                PlayerChipCoOrdinates playerOut8 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip8.TranslationX = v, PlayerChip8.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip8.TranslationY = v, PlayerChip8.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip8.PlayerChipValue = kvp.Value;

                                // For seats 8 to 10 the outward move starts at 0 instead of 0.20.
                                // It overlaps the inward move during the first 15 %, and both
                                // write the chip's translation then.
                                animation.Add(0, 1, new Animation(v => PlayerChip8.TranslationX = v, MainPot.TranslationX, playerOut8.X, Easing.CubicOut));
                                animation.Add(0, 1, new Animation(v => PlayerChip8.TranslationY = v, MainPot.TranslationY, playerOut8.Y, Easing.CubicOut));
                                break;
                            case 9:
                                PlayerChipCoOrdinates playerOut9 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip9.TranslationX = v, PlayerChip9.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip9.TranslationY = v, PlayerChip9.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip9.PlayerChipValue = kvp.Value;

                                animation.Add(0, 1, new Animation(v => PlayerChip9.TranslationX = v, MainPot.TranslationX, playerOut9.X, Easing.CubicOut));
                                animation.Add(0, 1, new Animation(v => PlayerChip9.TranslationY = v, MainPot.TranslationY, playerOut9.Y, Easing.CubicOut));
                                break;
                            case 10:
                                PlayerChipCoOrdinates playerOut10 = GetChipLocation(kvp.Key);
                                animation.Add(0, .15, new Animation(v => PlayerChip10.TranslationX = v, PlayerChip10.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                animation.Add(0, .15, new Animation(v => PlayerChip10.TranslationY = v, PlayerChip10.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip10.PlayerChipValue = kvp.Value;

                                animation.Add(0, 1, new Animation(v => PlayerChip10.TranslationX = v, MainPot.TranslationX, playerOut10.X, Easing.CubicOut));
                                animation.Add(0, 1, new Animation(v => PlayerChip10.TranslationY = v, MainPot.TranslationY, playerOut10.Y, Easing.CubicOut));
                                break;
                        }
                        // This runs inside the loop, once per entry, so three winners play the
                        // sound three times. The main pot shows 0 before the animation is
                        // committed.
                        PlayGameTableSound("Pot");
                        objGameTablesViewModel.PotValue = 0;
                        (MainPot).PlayerChipValue = 0;
                    }

                    // The split path uses the same name as the single path, with 16 ms steps over
                    // 1500 ms. A new MovePotToWinner on MainPot therefore aborts one still
                    // running, and the finish callback runs for the aborted one too.
                    animation.Commit(this.MainPot, "MovePotToWinner", 16, 1500, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced. A failure before Commit means OnCompleteMovePotToWinner
                // is never called for this hand.
                ModCommon.TraceLog("Error MovePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        #endregion

    }
}
